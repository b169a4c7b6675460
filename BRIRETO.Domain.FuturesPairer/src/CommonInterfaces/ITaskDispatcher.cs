/*
 * Runs a processor action in whatever way the implementation chooses.
 */
using System;

namespace BRIRETO.Domain.FuturesPairer.CommonInterfaces
{
    public interface ITaskDispatcher
    {
        void Dispatch(Action processor);
    }
}
