using System.Linq;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Contracts.Volatilities
{
    /// <summary>
    /// A full update or a change of the subscription state reports the whole list (VolatilitySubscriptionChanged);
    /// otherwise each received volatility is reported on its own (ContractVolatilityChanged).
    /// </summary>
    internal class ProcessContractVolatilityMsg : IProcessContractVolatilityMsg
    {
        private readonly IContractVolatilities _volatilities;
        private readonly IRaiseContractVolatilityChangedEvent _raiseChanged;
        private readonly IRaiseContractVolatilitySubscriptionChangedEvent _raiseSubscriptionChanged;

        public ProcessContractVolatilityMsg(IContractVolatilities volatilities,
            IRaiseContractVolatilityChangedEvent raiseChanged,
            IRaiseContractVolatilitySubscriptionChangedEvent raiseSubscriptionChanged)
        {
            _volatilities = volatilities;
            _raiseChanged = raiseChanged;
            _raiseSubscriptionChanged = raiseSubscriptionChanged;
        }

        public void Process(VolatilityResponseMsg msg)
        {
            var subscriptionChanged = _volatilities.IsSubscribed != msg.IsSubscribed;
            _volatilities.IsSubscribed = msg.IsSubscribed;
            var updated = (msg.ContractsVolatility ?? Enumerable.Empty<ContractVolatilityMsg>())
                .Select(_volatilities.AddOrUpdate)
                .ToList();

            if (msg.IsFullUpdate || subscriptionChanged)
                _raiseSubscriptionChanged.Raise(msg.IsSubscribed, _volatilities.Get());
            else
                updated.ForEach(_raiseChanged.Raise);
        }
    }
}
