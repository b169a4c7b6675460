/*
 * Raises the removal of one NotificationMessage.
 */
using BRIRETO.Api.Messaging.Notifications;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseNotificationMessageRemovedEvent
    {
        void Raise(NotificationMessage notificationMessage);
    }
}
