using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Contracts.Volatilities
{
    internal class ContractVolatilityApi : IContractVolatilityApi
    {
        private readonly IContractVolatilities _volatilities;
        private readonly ISubscribeVolatility _subscribeVolatility;
        private readonly IUnsubscribeVolatility _unsubscribeVolatility;
        private readonly IContractVolatilityChangedEvent _changedEvent;
        private readonly IContractVolatilitySubscriptionChangedEvent _subscriptionChangedEvent;

        public ContractVolatilityApi(IContractVolatilities volatilities, ISubscribeVolatility subscribeVolatility,
            IUnsubscribeVolatility unsubscribeVolatility, IContractVolatilityChangedEvent changedEvent,
            IContractVolatilitySubscriptionChangedEvent subscriptionChangedEvent)
        {
            _volatilities = volatilities;
            _subscribeVolatility = subscribeVolatility;
            _unsubscribeVolatility = unsubscribeVolatility;
            _changedEvent = changedEvent;
            _subscriptionChangedEvent = subscriptionChangedEvent;
        }

        public event GFApiEventHandler<ContractVolatilityChangedEventArgs> ContractVolatilityChanged
        {
            add => _changedEvent.ContractVolatilityChangedEvent += value;
            remove => _changedEvent.ContractVolatilityChangedEvent -= value;
        }

        public event GFApiEventHandler<ContractVolatilitySubscriptionChangedEventArgs> VolatilitySubscriptionChanged
        {
            add => _subscriptionChangedEvent.VolatilitySubscriptionChangedEvent += value;
            remove => _subscriptionChangedEvent.VolatilitySubscriptionChangedEvent -= value;
        }

        public bool IsSubscribed => _volatilities.IsSubscribed;

        public IReadOnlyList<IContractVolatility> Get() => _volatilities.Get().Cast<IContractVolatility>().ToList();

        public void Subscribe(IReadOnlyList<ContractID> contractIDs) => _subscribeVolatility.Subscribe(contractIDs);

        public void Unsubscribe() => _unsubscribeVolatility.Unsubscribe();
    }
}
