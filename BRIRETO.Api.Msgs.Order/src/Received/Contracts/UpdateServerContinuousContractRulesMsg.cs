/*
 * Order-side message carrying a list of continuous contract rules, the same element type as the
 * login response's user rules.
 */
using BRIRETO.Api.Msgs.Contracts.Continuous;
using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Received.Contracts
{
    [TopMsgTypeTag(TopMsgType.UpdateServerContinuousContractRules)]
    public class UpdateServerContinuousContractRulesMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public List<ContinuousContractRuleMsg> Rules;

    }
}
