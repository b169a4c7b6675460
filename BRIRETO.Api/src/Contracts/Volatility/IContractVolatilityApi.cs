/*
 * Subscribes to volatility for a list of contract IDs and reports whether a subscription is
 * active. It lists current volatility entries and raises events on volatility and subscription
 * changes. Unsubscribe takes no arguments.
 */
using System.Collections.Generic;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Volatility
{
    public interface IContractVolatilityApi
    {
        event GFApiEventHandler<ContractVolatilityChangedEventArgs> ContractVolatilityChanged;
        event GFApiEventHandler<ContractVolatilitySubscriptionChangedEventArgs> VolatilitySubscriptionChanged;
        bool IsSubscribed { get; }
        IReadOnlyList<IContractVolatility> Get();
        void Subscribe(IReadOnlyList<ContractID> contractIDs);
        void Unsubscribe();
    }
}
