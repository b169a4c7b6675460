/*
 * Builds the admin notification messages (new, update and remove) and sends them through ISendMsg
 * after a check of admin rights. Rights are read from the Order server's IIsAdmin state. Update
 * and remove also require the target message to be present in the local INotificationMessages
 * store. A failed check is returned as an Option<string> error and raised as a GFException, so
 * nothing is logged or sent in that case. Each message that passes is logged before it is sent.
 */
using System;
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Messaging.Notifications;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Order.Sent.Messages;
using LanguageExt;

namespace BRIRETO.Api.Internal.Impl.Messaging.Notifications
{
    internal class SendNotificationAdminMessage : ISendNotificationAdminMessage
    {
        private readonly IIsAdmin _isAdmin;
        private readonly ISendMsg _sendMsg;
        private readonly INotificationMessages _messages;
        private readonly IApiLog _log;


        public SendNotificationAdminMessage(INotificationMessages messages, ISendMsg sendMsg, IIsAdmin isAdmin, IApiLog log)
        {
            _isAdmin = isAdmin;
            _messages = messages;
            _sendMsg = sendMsg;
            _log = log;
        }


        /// <summary>
        /// Only the admin right is checked here, because a new message has no existing ID to look
        /// up.
        /// </summary>
        public void Send(string message, ChannelID notificationChannelID, DateTime? expiration, bool isAlert)
        {
            var error = AdminPrivilegesRequired();
            error.Match(
                e => throw new GFException(e),
                () =>
                {
                    var msg = new SendNotificationMsg
                    {
                        ChannelID = notificationChannelID?.Value,
                        Expiration = expiration,
                        IsAlert = isAlert,
                        Message = message.Truncate(4000)
                    };
                    _log.LogApp(
                        $"Send new admin notification. Message: {msg.Message}, " +
                        $"ChannelID: {msg.ChannelID}, " +
                        $"Expiration: {msg.Expiration}, " +
                        $"IsAlert: {msg.IsAlert}");
                    _sendMsg.Send(msg);
                });
        }


        public void Update(NotificationMessageID messageID, string message, DateTime? expiration, bool isAlert)
        {
            // OrElse is lazy, so the existence check runs only when the admin check passes. A
            // non-admin therefore always gets the privilege error, even when the ID is unknown.
            var error = AdminPrivilegesRequired()
                .OrElse(() => MessageExists(messageID));
            error.IfSome(e => throw new GFException(e));

            // The message is read again after the existence check. If it has gone by now, Map
            // yields None and nothing is logged or sent, with no error.
            var notificationMsg = _messages
                .Get(messageID)
                .Map(notification => new UpdateNotificationMsg
                {
                    ID = notification.ID.Value,
                    Expiration = expiration,
                    IsAlert = isAlert,
                    Message = message.Truncate(4000)
                })
                .Do(notification => _log.LogApp($"Update notification. ID:{notification.ID}, " +
                                                $"Message: {notification.Message}, " +
                                                $"Expiration: {notification.Expiration}, " +
                                                $"IsAlert: {notification.IsAlert}"));
            // The message is sent only after Do has logged it, so a send that fails still leaves a
            // log entry.
            notificationMsg.IfSome(m => _sendMsg.Send(m));
        }


        public void Remove(NotificationMessageID messageID)
        {
            // The checks are the same as in Update, with privilege first and existence second.
            var error = AdminPrivilegesRequired()
                .OrElse(() => MessageExists(messageID));
            error.IfSome(e => throw new GFException(e));

            // Only the stored notification's ID goes into the remove message, and the logging and
            // sending happen inside IfSome, so a message gone since the check is skipped silently.
            _messages.Get(messageID)
                .IfSome(notification =>
                {
                    _log.LogApp($"Delete notification. ID:{notification.ID}");
                    _sendMsg.Send(new RemoveNotificationMsg
                    {
                        ID = notification.ID.Value
                    });
                });
        }


        /// <summary>
        /// Returns Some(error text) when the user lacks admin rights on the Order server, and None
        /// when the action may proceed.
        /// </summary>
        private Option<string> AdminPrivilegesRequired()
        {
            if (!_isAdmin.Get(BRIRETO.Api.Connection.ServerType.Order))
            {
                // The string is implicitly converted to Some.
                return "Requires Admin privileges";
            }

            return Option<string>.None;
        }


        /// <summary>
        /// Follows the same convention, where Some means the ID is not in the local store and None
        /// means it is.
        /// </summary>
        private Option<string> MessageExists(NotificationMessageID id)
        {
            if (!_messages.Contains(id))
            {
                return $"No message with {id} found";
            }

            return Option<string>.None;
        }
    }
}
