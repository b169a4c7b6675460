/*
 * Keeps one ContractSubscriptionContext per contract ID in a dictionary built with a factory that
 * makes an empty context for a contract; Clear drops every stored context.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Collections.Dictionaries;

namespace BRIRETO.Api.Impl.Subscriptions
{
    internal class ContractSubscriptionStore : IContractSubscriptions
    {
        private readonly CreatingDictionary<ContractID, ContractSubscriptionContext> _subscriptionStates =
            new CreatingDictionary<ContractID, ContractSubscriptionContext>(
                input => new ContractSubscriptionContext());

        public ContractSubscriptionContext GetContext(ContractID id)
        {
            return this._subscriptionStates[id];
        }

        public void Clear()
        {
            this._subscriptionStates.Clear();
        }
    }
}
