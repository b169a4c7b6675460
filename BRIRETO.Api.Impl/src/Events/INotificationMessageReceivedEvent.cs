/*
 * Exposes NotificationMessageReceived, which uses NotificationMessageEventArgs, the same type as
 * NotificationMessageRemoved.
 */
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface INotificationMessageReceivedEvent
    {
        event GFApiEventHandler<NotificationMessageEventArgs> NotificationMessageReceived;
    }
}
