/*
 * Event data carrying the contract volatility that changed, stored as given.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Volatility
{
    public class ContractVolatilityChangedEventArgs : GFApiEventArgs
    {
        public ContractVolatilityChangedEventArgs(IContractVolatility volatility)
        {
            Volatility = volatility;
        }

        public IContractVolatility Volatility { get; }
    }
}
