/*
 * Raises a continuous-contract rule change, pairing the base contract with its new rule.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseContinuousContractRuleChangedEvent
    {
        void Raise(IBaseContract baseContract, IContinuousContractRule rule);
    }
}
