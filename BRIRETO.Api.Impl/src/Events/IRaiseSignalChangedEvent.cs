/*
 * Raises a change to one ISignal.
 */
using BRIRETO.Api.Internal.Monitoring.Signals;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseSignalChangedEvent
    {
        void Raise(ISignal signal);
    }
}
