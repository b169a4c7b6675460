/*
 * Received price message whose only field, at tag 1, is a FailReason named Reason.
 */
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Values.Users;

namespace BRIRETO.Api.Msgs.Price.Received.Connection
{
    [TopMsgTypeTag(PriceMsgIDs.DisconnectMsg)]
    public class DisconnectMsg : IPriceResponseMsg
    {
        [Tag(1)]
        public FailReason Reason;
    }
}
