using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Subscriptions.Greeks;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Subscriptions.Greeks
{
    internal class GreeksSubscriptionApi : IGreeksSubscriptionApi
    {
        private readonly IApiSubscribeGreeks _apiSubscribeGreeks;
        private readonly IGreeksChangedEvent _greeksChangedEvent;

        public GreeksSubscriptionApi(IApiSubscribeGreeks apiSubscribeGreeks, IGreeksChangedEvent greeksChangedEvent)
        {
            _apiSubscribeGreeks = apiSubscribeGreeks;
            _greeksChangedEvent = greeksChangedEvent;
        }

        public event GFApiEventHandler<GreeksChangedEventArgs> GreeksChanged
        {
            add => _greeksChangedEvent.GreeksChanged += value;
            remove => _greeksChangedEvent.GreeksChanged -= value;
        }

        public IGreeksSubscription Subscribe(ContractID contractID)
        {
            return _apiSubscribeGreeks.Subscribe(contractID);
        }
    }
}
