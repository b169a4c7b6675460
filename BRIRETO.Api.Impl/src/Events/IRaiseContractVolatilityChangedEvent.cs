/*
 * Raises a volatility change for one ContractVolatility entry.
 */
using BRIRETO.Api.Impl.Contracts.Volatilities;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseContractVolatilityChangedEvent
    {
        void Raise(ContractVolatility volatility);
    }
}
