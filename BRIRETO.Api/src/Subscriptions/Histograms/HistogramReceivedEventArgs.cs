/*
 * Event data pairing a histogram subscription with a received histogram; unlike the tick event
 * data, both values are stored without null checks.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Subscriptions.Histograms
{
    public sealed class HistogramReceivedEventArgs : GFApiEventArgs
    {
        public HistogramReceivedEventArgs(IHistogramSubscription subscription, IHistogram histogram)
        {
            Subscription = subscription;
            Histogram = histogram;
        }

        public IHistogramSubscription Subscription { get; }
        public IHistogram Histogram { get; }
    }
}
