using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Messaging.Notifications
{
    /// <summary>
    /// Describes an event args of a notification message event
    /// </summary>
    public sealed class NotificationMessageEventArgs : GFApiEventArgs
    {
        public NotificationMessageEventArgs(NotificationMessage notificationMessage)
        {
            NotificationMessage = notificationMessage;
        }

        public NotificationMessage NotificationMessage { get; }
    }
}
