/*
 * Raises the receipt of one NotificationMessage.
 */
using BRIRETO.Api.Messaging.Notifications;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseNotificationMessageReceivedEvent
    {
        void Raise(NotificationMessage notificationMessage);
    }
}
