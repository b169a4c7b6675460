/*
 * Runs actions: Invoke returns a function's result, while BeginDelayedInvoke takes a delay and a
 * CancellationToken.
 */
using System;
using System.Threading;

namespace BRIRETO.Api.Threading
{
    public interface IThreadingApi
    {
        void Advance();
        void Invoke(Action action);
        T Invoke<T>(Func<T> func);
        void BeginInvoke(Action action);
        void BeginDelayedInvoke(TimeSpan delay, Action action, CancellationToken token);
    }
}
