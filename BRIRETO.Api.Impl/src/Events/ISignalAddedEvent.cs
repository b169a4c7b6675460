/*
 * Exposes SignalAdded, which uses SignalEventArgs, shared with SignalChanged.
 */
using BRIRETO.Api.Internal.Monitoring.Signals;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface ISignalAddedEvent
    {
        event GFApiEventHandler<SignalEventArgs> SignalAdded;
    }
}
