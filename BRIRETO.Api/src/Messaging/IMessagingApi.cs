using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Messaging.Notifications;

namespace BRIRETO.Api.Messaging
{
    public interface IMessagingApi
    {
        /// <summary>
        /// Use to send and receive chat messages.
        /// </summary>
        IChatApi Chat { get; }

        /// <summary>
        /// Use to receive push notifications.
        /// </summary>
        INotificationsApi Notifications { get; }
    }
}
