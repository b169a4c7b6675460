using System;
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Common;

namespace BRIRETO.Api.Msgs.Price.Sent.Connection
{
    [TopMsgTypeTag(PriceMsgIDs.PingReplyMsg)]
    public class PingReplyMsg : IPriceRequestMsg
    {
        [Tag(1)]
        public DateTime ClientUtcNow;
    }
}
