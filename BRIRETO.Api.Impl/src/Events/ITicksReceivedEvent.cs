/*
 * Exposes TicksReceived, which carries TicksReceivedEventArgs.
 */
using BRIRETO.Api.Subscriptions.Ticks;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface ITicksReceivedEvent
    {
        event GFApiEventHandler<TicksReceivedEventArgs> TicksReceived;
    }
}
