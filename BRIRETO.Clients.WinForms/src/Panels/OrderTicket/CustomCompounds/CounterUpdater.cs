/*
 * Provides a disposable scope that increments an InterlockedCounter when created and decrements it
 * on Dispose, so a using block around Use keeps the counter raised only for its duration; a null
 * counter makes both steps no-ops.
 */
using BRIRETO.Utils.Interlocked;
using System;


namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{
    internal sealed class CounterUpdater : IDisposable
    {
        private readonly InterlockedCounter _counter;

        CounterUpdater(InterlockedCounter counter)
        {
            if (counter != null)
            {
                _counter = counter;
                _counter.Increment();
            }
        }

        public static IDisposable Use(InterlockedCounter counter) => new CounterUpdater(counter);

        #region IDisposable Members

        public void Dispose()
        {
            _counter?.Decrement();
        }

        #endregion
    }
}
