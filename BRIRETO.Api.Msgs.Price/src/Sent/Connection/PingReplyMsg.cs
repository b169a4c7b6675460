/*
 * Sent counterpart of PingMsg, carrying the client's UTC time instead of the server's.
 */
using System;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Price.Sent.Connection
{
    [TopMsgTypeTag(PriceMsgIDs.PingReplyMsg)]
    public class PingReplyMsg : IPriceRequestMsg
    {
        [Tag(1)]
        public DateTime ClientUtcNow;
    }
}
