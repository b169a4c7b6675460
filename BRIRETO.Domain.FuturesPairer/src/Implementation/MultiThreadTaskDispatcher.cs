/*
 * Queues each processor on the .NET thread pool and returns at once, without waiting for it to
 * finish.
 */
using BRIRETO.Domain.FuturesPairer.CommonInterfaces;
using System;
using System.Threading;

namespace BRIRETO.Domain.FuturesPairer.Implementation
{
    class MultiThreadTaskDispatcher : ITaskDispatcher
    {
        public void Dispatch(Action processor)
        {
            ThreadPool.QueueUserWorkItem(x => processor());
        }
    }
}
