/*
 * Raises a received histogram, given both the IHistogramSubscription and the IHistogram.
 */
using BRIRETO.Api.Impl.Subscriptions.Histograms;
using BRIRETO.Api.Subscriptions.Histograms;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseHistogramReceivedEvent
    {
        void Raise(IHistogramSubscription subscription, IHistogram histogram);
    }
}
