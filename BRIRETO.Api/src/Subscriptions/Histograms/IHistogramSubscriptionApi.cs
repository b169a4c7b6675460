using BRIRETO.Api.Contracts;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Subscriptions.Histograms
{
    /// <summary>
    /// Manages Histogram subscriptions.
    /// </summary>
    public interface IHistogramSubscriptionApi
    {
        /// <summary>
        /// Occurs when a new <c>Histogram</c> has arrived.
        /// </summary>
        event GFApiEventHandler<HistogramReceivedEventArgs> HistogramReceived;

        /// <summary>
        /// Subscribes for a volume histogram.
        /// </summary>
        /// <param name="contractID">The contract to get the histogram for.</param>
        IHistogramSubscription Subscribe(ContractID contractID);
    }
}
