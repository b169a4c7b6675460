/*
 * Order-side chat message from one user to another, which can be flagged as an alert.
 */
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Messages
{

    [TopMsgTypeTag(TopMsgType.Chat)]
    public class ChatMsg : IOrderResponseMsg
    {
        [Tag(1)]
        public int? FromUserID;
        [Tag(2)]
        public int ToUserID;
        [Tag(3)]
        public string Message;
        /// <summary>
        /// Set to the UTC creation time of the instance unless it is overwritten later.
        /// </summary>
        [Tag(4)]
        public DateTime Timestamp = DateTime.UtcNow;
        [Tag(5)]
        public bool IsAlert;

    }
}
