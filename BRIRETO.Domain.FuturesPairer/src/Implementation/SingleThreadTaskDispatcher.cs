/*
 * Runs each processor at once on the calling thread, so exceptions reach the caller.
 */
using BRIRETO.Domain.FuturesPairer.CommonInterfaces;
using System;

namespace BRIRETO.Domain.FuturesPairer.Implementation
{
    public class SingleThreadTaskDispatcher : ITaskDispatcher
    {
        public void Dispatch(Action processor)
        {
            processor();
        }
    }
}
