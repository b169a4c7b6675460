/*
 * Handles a received VolatilityResponseMsg through a single void Process call.
 */
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Contracts.Volatilities
{
    internal interface IProcessContractVolatilityMsg
    {
        void Process(VolatilityResponseMsg msg);
    }
}
