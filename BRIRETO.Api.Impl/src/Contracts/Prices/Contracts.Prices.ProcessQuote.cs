/*
 * Applies a quote message to the contract it names. If that contract's price subscription has a
 * parent, the quote is stored on the parent subscription's contract too. Quotes for unknown
 * contract IDs are ignored.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Subscriptions;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Contracts.Prices
{
    internal class ProcessQuote : IProcessQuote
    {
        private readonly IContracts _contracts;
        private readonly IStoreContractPrice _storeContractPrice;
        private readonly IContractSubscriptions _contractSubscriptions;

        public ProcessQuote(IContracts contracts, IStoreContractPrice storeContractPrice, IContractSubscriptions contractSubscriptions)
        {
            _contracts = contracts;
            _storeContractPrice = storeContractPrice;
            _contractSubscriptions = contractSubscriptions;
        }

        public void Process(QuoteMsg response)
        {
            _contracts.Get(ContractID.Create(response.ContractID)).IfSome(contract =>
            {
                // The contract's own price is stored first, before the parent contract's.
                _storeContractPrice.Store(contract, response);
                _contractSubscriptions.GetContext(contract.ID).Price.ParentSubscription
                    .IfSome(
                        subscription => { _storeContractPrice.Store(subscription.Contract, response, contract.BaseContract.FinalOffset.GetValueOrDefault()); }
                    );
            });
        }
    }
}
