/*
 * Public entry point for price data. Subscribe forwards to IApiSubscribePrice. The PriceTick and
 * PriceChanged events hand each handler addition and removal to the injected event objects, so the
 * handlers are stored on those objects rather than here.
 */
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Subscriptions.Price;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Impl.Subscriptions.Price
{
    internal class PriceSubscriptionApi : IPriceSubscriptionApi
    {
        readonly IApiSubscribePrice _apiSubscribePrice;
        readonly IPriceTickEvent _priceTickEvent;
        readonly IPriceChangedEvent _priceChangedEvent;

        public event GFApiEventHandler<PriceChangedEventArgs> PriceTick
        {
            add => _priceTickEvent.PriceTick += value;
            remove => _priceTickEvent.PriceTick -= value;
        }

        public event GFApiEventHandler<PriceChangedEventArgs> PriceChanged
        {
            add => _priceChangedEvent.PriceChanged += value;
            remove => _priceChangedEvent.PriceChanged -= value;
        }

        public PriceSubscriptionApi(IApiSubscribePrice apiSubscribePrice, IPriceTickEvent priceTickEvent, IPriceChangedEvent priceChangedEvent)
        {
            _apiSubscribePrice = apiSubscribePrice;
            _priceTickEvent = priceTickEvent;
            _priceChangedEvent = priceChangedEvent;
        }

        public IPriceSubscription Subscribe(ContractID contractID)
        {
            // No logging or contract lookup happens here; ApiSubscribePrice does both.
            return _apiSubscribePrice.Subscribe(contractID);
        }
    }
}
