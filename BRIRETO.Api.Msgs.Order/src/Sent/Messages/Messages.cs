/*
 * Requests that send chat messages and that create, update or remove notifications. A notification
 * is addressed by ChannelID when it is created and by ID in later updates and removals.
 */
using System;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Sent.Messages
{
    [TopMsgTypeTag(OrderMsgIDs.SendChatMsg)]
    public class SendChatMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public int FromUserID;

        [Tag(2)]
        public int ToUserID;

        [Tag(3)]
        public string Message;

        /// <summary>
        /// Tag numbers need not follow declaration order: IsAlert is tag 5 even though it is
        /// declared before Timestamp, which is tag 4.
        /// </summary>
        [Tag(5)]
        public bool IsAlert;

        /// <summary>
        /// Set when the object is constructed, not when it is sent, so a message built now and sent
        /// later carries the construction time unless this field is reassigned.
        /// </summary>
        [Tag(4)]
        public DateTime Timestamp = DateTime.UtcNow;
    }

    [TopMsgTypeTag(OrderMsgIDs.SendNotificationMsg)]
    public class SendNotificationMsg : IOrderRequestMsg
    {
        /// <summary>
        /// ChannelID and Expiration are nullable, so either can be left unset.
        /// </summary>
        [Tag(1)]
        public int? ChannelID;

        [Tag(2)]
        public string Message;

        [Tag(3)]
        public bool IsAlert;

        [Tag(4)]
        public DateTime? Expiration;
    }

    [TopMsgTypeTag(OrderMsgIDs.UpdateNotificationMsg)]
    public class UpdateNotificationMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public int ID;

        [Tag(2)]
        public string Message;

        [Tag(3)]
        public bool IsAlert;

        [Tag(4)]
        public DateTime? Expiration;
    }

    [TopMsgTypeTag(OrderMsgIDs.DeleteNotificationMsg)]
    public class RemoveNotificationMsg : IOrderRequestMsg
    {
        [Tag(1)]
        public int ID;
    }
}
