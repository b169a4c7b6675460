/*
 * Raises the addition of one ISignal.
 */
using BRIRETO.Api.Internal.Monitoring.Signals;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseSignalAddedEvent
    {
        void Raise(ISignal signal);
    }
}
