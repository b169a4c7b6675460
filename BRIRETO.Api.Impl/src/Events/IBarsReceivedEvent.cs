/*
 * Exposes BarsReceived, which carries BarsReceivedEventArgs.
 */
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IBarsReceivedEvent
    {
        event GFApiEventHandler<BarsReceivedEventArgs> BarsReceived;
    }
}
