/*
 * Event data for a volatility subscription change: whether the subscription is now active and the
 * volatilities it covers, both stored as given.
 */
using System.Collections.Generic;

using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Volatility
{
    public class ContractVolatilitySubscriptionChangedEventArgs : GFApiEventArgs
    {
        public ContractVolatilitySubscriptionChangedEventArgs(bool isSubscribed, IReadOnlyList<IContractVolatility> volatilities)
        {
            IsSubscribed = isSubscribed;
            Volatilities = volatilities;
        }

        public bool IsSubscribed { get; }

        public IReadOnlyList<IContractVolatility> Volatilities { get; }
    }
}
