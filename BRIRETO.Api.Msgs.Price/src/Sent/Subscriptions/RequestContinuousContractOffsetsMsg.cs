/*
 * Sent request for offsets of one contract under a continuous-contract rule;
 * ContinuousContractOffsetMsg is the received type with the same ContractID field.
 */
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Continuous;

namespace BRIRETO.Api.Msgs.Price.Sent.Subscriptions
{
    [TopMsgTypeTag(PriceMsgIDs.RequestContinuousContractOffsetsMsg)]
    public class RequestContinuousContractOffsetsMsg : IPriceRequestMsg
    {
        [Tag(1)]
        public int ContractID;

        [Tag(2)]
        public ContinuousContractRuleMsg ContinuousContractRule;
    }
}
