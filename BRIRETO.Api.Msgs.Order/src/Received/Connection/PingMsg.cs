/*
 * Order-side ping message whose only field is a server timestamp.
 */
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Connection
{

    [TopMsgTypeTag(TopMsgType.Ping)]
    // Ping message
    public class PingMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public DateTime ServerUtcNow;

    }
}
