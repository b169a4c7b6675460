/*
 * Stores a contract's price from either a Price or a QuoteMsg, with an optional float delta that
 * defaults to 0.
 */
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Contracts.Prices
{
    internal interface IStoreContractPrice
    {
        void Store(Contract contract, Price price, float delta = 0f);
        void Store(Contract contract, QuoteMsg response, float delta = 0f);
    }
}
