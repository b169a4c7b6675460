using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Messaging.Notifications
{
    /// <summary>
    /// Describes a ID of notification message
    /// </summary>
    public class NotificationMessageID : ID<NotificationMessageID>
    {
        /// <inheritdoc/>
        public NotificationMessageID(int id) : base(id)
        {
        }

        public static NotificationMessageID Create(int id)
        {
            return new NotificationMessageID(id);
        }
    }
}
