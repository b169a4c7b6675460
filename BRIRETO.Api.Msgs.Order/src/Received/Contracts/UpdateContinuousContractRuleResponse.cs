using BRIRETO.Api.Msgs.Contracts.Continuous;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Received.Contracts
{
    /// <summary>
    /// Rule ID 0 means the Rule was removed. It was set by UpdateContinuousContractRuleFlags 
    /// where BaseContractID Continuous flag was set to false.
    /// </summary>
    [TopMsgTypeTag(TopMsgType.UpdateContinuousContractRuleResponse)]
    public class UpdateContinuousContractRuleResponse : IOrderResponseMsg
    {

        [Tag(1)]
        public ContinuousContractRuleMsg Rule;
    }
}
