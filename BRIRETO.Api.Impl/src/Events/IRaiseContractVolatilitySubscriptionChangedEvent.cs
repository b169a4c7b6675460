/*
 * Raises a volatility subscription change, given the new subscribed flag and a read-only list of
 * the current contract volatilities.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Contracts.Volatilities;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseContractVolatilitySubscriptionChangedEvent
    {
        void Raise(bool isSubscribed, IReadOnlyList<ContractVolatility> contractsVolatility);
    }
}
