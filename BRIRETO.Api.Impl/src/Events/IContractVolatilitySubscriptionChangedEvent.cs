/*
 * Exposes VolatilitySubscriptionChangedEvent, which carries
 * ContractVolatilitySubscriptionChangedEventArgs; its name drops the Contract prefix the args type
 * has.
 */
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IContractVolatilitySubscriptionChangedEvent
    {
        event GFApiEventHandler<ContractVolatilitySubscriptionChangedEventArgs> 
            VolatilitySubscriptionChangedEvent;
    }
}
