using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Subscriptions.Histograms
{
    internal class HistogramSubscriptionApi : IHistogramSubscriptionApi
    {
        private readonly IApiSubscribeHistogram _apiSubscribeHistogram;
        private readonly IHistogramReceivedEvent _histogramReceivedEvent;

        public HistogramSubscriptionApi(IApiSubscribeHistogram apiSubscribeHistogram, IHistogramReceivedEvent histogramReceivedEvent)
        {
            _apiSubscribeHistogram = apiSubscribeHistogram;
            _histogramReceivedEvent = histogramReceivedEvent;
        }

        public event GFApiEventHandler<HistogramReceivedEventArgs> HistogramReceived
        {
            add => _histogramReceivedEvent.HistogramReceived += value;
            remove => _histogramReceivedEvent.HistogramReceived -= value;
        }

        public IHistogramSubscription Subscribe(ContractID contractID)
        {
            return _apiSubscribeHistogram.Subscribe(contractID);
        }
    }
}
