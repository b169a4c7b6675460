/*
 * Exposes ContinuousContractRuleChanged, delivered with ContinuousContractRuleChangedEventArgs
 * through GFApiEventHandler.
 */
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IContinuousContractRuleChangedEvent
    {
        event GFApiEventHandler<ContinuousContractRuleChangedEventArgs> ContinuousContractRuleChanged;
    }
}
