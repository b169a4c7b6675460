/*
 * Received message pairing a contract ID with a float offset; RequestContinuousContractOffsetsMsg
 * is the request type carrying the same ContractID field.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Price.Received
{
    [TopMsgTypeTag(PriceMsgIDs.ContinuousContractOffsetMsg)]
    public class ContinuousContractOffsetMsg : IPriceResponseMsg
    {
        [Tag(1)]
        public int ContractID;
        [Tag(2)]
        public float FinalOffset;  
    }
}
