/*
 * Sends a notification text to a registered channel: it checks the channel ID, looks the channel
 * up in the shared channel store, logs, and hands a SendNotificationMsg to the message sender.
 */
using System;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Messaging.Notifications.Channels;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Msgs.Order.Sent.Messages;

namespace BRIRETO.Api.Impl.Messaging.Notifications
{
    internal class SendNotificationMessage : ISendNotificationMessage
    {
        private readonly INotificationChannels _notificationChannels;
        private readonly ISendMsg _sendMsg;
        private readonly IApiLog _log;

        public SendNotificationMessage(INotificationChannels notificationChannels, ISendMsg sendMsg, IApiLog log)
        {
            _notificationChannels = notificationChannels;
            _sendMsg = sendMsg;
            _log = log;
        }

        public void Send(string message, ChannelID notificationChannelID)
        {
            // This check runs before the lookup, so a null ID fails with an ArgumentException
            // before the store is queried.
            if (notificationChannelID == null)
            {
                throw new ArgumentException($"{nameof(notificationChannelID)} must be defined.");
            }

            // An unregistered ID throws ArgumentException from the None branch, so nothing is
            // logged or sent.
            _notificationChannels.Get(notificationChannelID)
                .Match(channel =>
                       {
                           // The log entry carries the full message; only the sent copy goes
                           // through Truncate with the 4000 limit.
                           _log.LogApp($"Send notification. Channel:{channel}, Message: {message}");
                           _sendMsg.Send(new SendNotificationMsg
                                         {
                                             ChannelID = channel.ID.Value,
                                             Message = message.Truncate(4000),
                                         });
                       }
                     , () => { throw new ArgumentException($"No {nameof(NotificationChannel)} with ID {notificationChannelID}"); });
        }
    }
}
