/*
 * Exposes ContractVolatilityChangedEvent, whose member name keeps the Event suffix, carrying
 * ContractVolatilityChangedEventArgs.
 */
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IContractVolatilityChangedEvent
    {
        event GFApiEventHandler<ContractVolatilityChangedEventArgs> ContractVolatilityChangedEvent;
    }
}
