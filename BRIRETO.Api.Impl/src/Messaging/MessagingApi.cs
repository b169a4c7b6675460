/*
 * Groups the chat and notifications APIs under one object; both come from the caller and are
 * exposed unchanged through read-only properties.
 */
using BRIRETO.Api.Messaging;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Messaging.Notifications;

namespace BRIRETO.Api.Impl.Messaging
{
    internal class MessagingApi : IMessagingApi
    {
        public IChatApi Chat { get; }

        public INotificationsApi Notifications { get; }

        public MessagingApi(IChatApi chat, INotificationsApi notifications)
        {
            Chat = chat;
            Notifications = notifications;
        }
    }
}
