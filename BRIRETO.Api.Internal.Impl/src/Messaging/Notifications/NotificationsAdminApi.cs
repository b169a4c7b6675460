/*
 * Adds admin sending, updating and removing of notification messages to the ordinary notifications
 * API. Receiving events, the message store and channel access all stay in the NotificationsApi
 * base. The three admin methods pass their arguments unchanged to ISendNotificationAdminMessage,
 * which performs the privilege and existence checks and builds the outgoing message.
 */
using System;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Messaging.Notifications;
using BRIRETO.Api.Internal.Messaging.Notifications;
using BRIRETO.Api.Messaging.Notifications;

namespace BRIRETO.Api.Internal.Impl.Messaging.Notifications
{
    internal class NotificationsAdminApi : NotificationsApi, INotificationsAdminApi
    {
        private readonly ISendNotificationAdminMessage _sendNotificationAdminMessage;

        /// <summary>
        /// Every dependency except the admin sender is handed to the base constructor. The admin
        /// sender is kept separately for the three methods below.
        /// </summary>
        public NotificationsAdminApi(INotificationMessageReceivedEvent notificationMessageReceivedEvent,
                                     INotificationMessageRemovedEvent notificationMessageRemovedEvent,
                                     ISendNotificationMessage sendNotificationMessage, INotificationMessages messages,
                                     INotificationChannelsApi channelsApi,
                                     ISendNotificationAdminMessage sendNotificationAdminMessage)
            : base(notificationMessageReceivedEvent, notificationMessageRemovedEvent, sendNotificationMessage, messages, channelsApi)
        {
            _sendNotificationAdminMessage = sendNotificationAdminMessage;
        }


        /// <summary>
        /// Exceptions thrown by the sender, such as a missing admin privilege, reach the caller
        /// unchanged.
        /// </summary>
        public void Send(string message, ChannelID notificationChannelID, DateTime? expiration, bool isAlert)
        {
            _sendNotificationAdminMessage.Send(message, notificationChannelID, expiration, isAlert);
        }


        /// <summary>
        /// The message must already exist in the local store, or the sender throws before anything
        /// goes out.
        /// </summary>
        public void Update(NotificationMessageID messageID, string message, DateTime? expiration, bool isAlert)
        {
            _sendNotificationAdminMessage.Update(messageID, message, expiration, isAlert);
        }


        public void Remove(NotificationMessageID messageID)
        {
            _sendNotificationAdminMessage.Remove(messageID);
        }
    }
}
