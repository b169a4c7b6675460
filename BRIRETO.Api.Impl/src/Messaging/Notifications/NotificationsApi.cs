/*
 * Public facade for notifications: it reads messages from the shared store, forwards sends to the
 * sending component, exposes the channel API, and routes event subscriptions to the received and
 * removed event objects.
 */
using System.Collections.Generic;

using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Messaging.Notifications
{
    internal class NotificationsApi : INotificationsApi
    {
        private readonly INotificationMessageReceivedEvent _notificationMessageReceivedEvent;
        private readonly INotificationMessageRemovedEvent _notificationMessageRemovedEvent;
        private readonly ISendNotificationMessage _sendNotificationMessage;
        private readonly INotificationMessages _messages;

        /// <summary>
        /// The channel API is injected, not built here, so it reads whatever channel store the
        /// caller wired into it.
        /// </summary>
        public INotificationChannelsApi Channels { get; }

        /// <summary>
        /// Subscriptions are kept on the injected received-event object, so adding or removing a
        /// handler here changes that shared handler list directly.
        /// </summary>
        public event GFApiEventHandler<NotificationMessageEventArgs> NotificationMessageReceived
        {
            add => _notificationMessageReceivedEvent.NotificationMessageReceived += value;
            remove => _notificationMessageReceivedEvent.NotificationMessageReceived -= value;
        }

        /// <summary>
        /// Same forwarding as above, to the removed-event object.
        /// </summary>
        public event GFApiEventHandler<NotificationMessageEventArgs> NotificationMessageRemoved
        {
            add => _notificationMessageRemovedEvent.NotificationMessageRemoved += value;
            remove => _notificationMessageRemovedEvent.NotificationMessageRemoved -= value; 
        }

        public NotificationsApi(INotificationMessageReceivedEvent notificationMessageReceivedEvent,
                                INotificationMessageRemovedEvent notificationMessageRemovedEvent,
                                ISendNotificationMessage sendNotificationMessage,
                                INotificationMessages messages,
                                INotificationChannelsApi channelsApi)
        {
            _notificationMessageReceivedEvent = notificationMessageReceivedEvent;
            _notificationMessageRemovedEvent = notificationMessageRemovedEvent;
            _sendNotificationMessage = sendNotificationMessage;
            _messages = messages;
            Channels = channelsApi;
        }


        /// <summary>
        /// Returns the store's current messages as the store builds them; nothing is cached here.
        /// </summary>
        public IReadOnlyList<NotificationMessage> Get() => _messages.Get();

        /// <summary>
        /// All checks on the channel ID are left to the injected send component.
        /// </summary>
        public void Send(string message, ChannelID notificationChannelID)
        {
            _sendNotificationMessage.Send(message, notificationChannelID);
        }
    }
}
