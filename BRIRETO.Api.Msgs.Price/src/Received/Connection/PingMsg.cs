/*
 * Received ping carrying the server's UTC time; PingReplyMsg is the sent counterpart with the
 * client's time.
 */
using System;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Price.Received.Connection
{
    [TopMsgTypeTag(PriceMsgIDs.PingMsg)]
    public class PingMsg : IPriceResponseMsg
    {
        [Tag(1)]
        public DateTime ServerUtcNow;
    }
}
