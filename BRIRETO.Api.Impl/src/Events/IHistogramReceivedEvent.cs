/*
 * Exposes HistogramReceived, delivered with HistogramReceivedEventArgs through GFApiEventHandler.
 */
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IHistogramReceivedEvent
    {
        event GFApiEventHandler<HistogramReceivedEventArgs> HistogramReceived;
    }
}
