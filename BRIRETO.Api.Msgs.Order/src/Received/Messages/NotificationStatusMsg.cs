/*
 * Order-side notification record with an optional channel and expiration, an alert flag and a
 * deleted flag.
 */
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Messages
{

    [TopMsgTypeTag(TopMsgType.NotificationStatus)]
    public class NotificationStatusMsg : IOrderResponseMsg
    {
        [Tag(1)]
        public int ID;

        [Tag(2)]
        public int? ChannelID;

        [Tag(3)]
        public string Message;

        [Tag(4)]
        public DateTime Timestamp;

        [Tag(5)]
        public bool IsAlert;

        /// <summary>
        /// Null means no expiration is set.
        /// </summary>
        [Tag(6)]
        public DateTime? Expiration;

        [Tag(7)]
        public bool IsDeleted;
    }

}
