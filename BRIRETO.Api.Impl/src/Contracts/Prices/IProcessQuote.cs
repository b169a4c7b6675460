/*
 * Handles a QuoteMsg received from a price subscription through a single void Process call.
 */
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Contracts.Prices
{
    internal interface IProcessQuote
    {
        void Process(QuoteMsg priceQuote);
    }
}
