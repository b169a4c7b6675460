using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Options;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Subscriptions.Greeks
{
    /// <summary>Stores an option's implied volatilities, recalculates its greeks and tells the client.</summary>
    internal class StoreContractImpliedVolatility : IStoreContractImpliedVolatility
    {
        private readonly GreekCalculator _greekCalculator;
        private readonly IRaiseGreeksChangedEvent _raiseGreeksChangedEvent;

        public StoreContractImpliedVolatility(GreekCalculator greekCalculator, IRaiseGreeksChangedEvent raiseGreeksChangedEvent)
        {
            _greekCalculator = greekCalculator;
            _raiseGreeksChangedEvent = raiseGreeksChangedEvent;
        }

        public void StoreImpliedVolatility(Contract contract, ImpliedVolatilityMsg msg)
        {
            contract.SetImpliedVolatility(msg);
            _greekCalculator.CalculateGreeks(contract);
            _raiseGreeksChangedEvent.Raise(contract.ToClient());
        }
    }
}
