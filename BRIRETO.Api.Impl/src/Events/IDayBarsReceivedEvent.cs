/*
 * Exposes DayBarsReceived, delivered with DayBarsReceivedEventArgs through GFApiEventHandler.
 */
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IDayBarsReceivedEvent
    {
        event GFApiEventHandler<DayBarsReceivedEventArgs> DayBarsReceived;
    }
}
