/*
 * Handles continuous-contract rule updates from two message types, an
 * UpdateContinuousContractRuleResponse and an UpdateServerContinuousContractRulesMsg, through two
 * Process overloads.
 */
using BRIRETO.Api.Msgs.Order.Received.Contracts;

namespace BRIRETO.Api.Impl.Contracts.Continuous
{
    internal interface IProcessContinuousContractRuleUpdate
    {
        void Process(UpdateContinuousContractRuleResponse response);
        void Process(UpdateServerContinuousContractRulesMsg response);
    }
}
