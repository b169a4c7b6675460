/*
 * Exposes ContractRiskLimitChanged, delivered with ContractRiskLimitChangedEventArgs through
 * GFApiEventHandler.
 */
using BRIRETO.Api.Utils;
using BRIRETO.Api.Internal.Risk;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IContractRiskLimitChangedEvent
    {
        event GFApiEventHandler<ContractRiskLimitChangedEventArgs> ContractRiskLimitChanged;
    }
}
