using System;

namespace BRIRETO.Api.Messaging.Notifications
{
    /// <summary>
    /// Describes a notification message
    /// </summary>
    public class NotificationMessage
    {
        public NotificationMessage(NotificationMessageID id, String message, DateTime timestamp, NotificationChannel channel, Boolean isAlert, DateTime? expiration)
        {
            ID = id;
            Message = message;
            Timestamp = timestamp;
            Channel = channel;
            IsAlert = isAlert;
            Expiration = expiration;
        }

        /// <summary>
        /// ID of the notification message
        /// </summary>
        public NotificationMessageID ID { get; }

        /// <summary>
        /// The channel of the notification message
        /// </summary>
        public NotificationChannel Channel { get; }

        /// <summary>
        /// The message of the notification
        /// </summary>
        public String Message { get; }

        /// <summary>
        /// Date and time of the notification message
        /// </summary>
        public DateTime Timestamp { get; }

        /// <summary>
        /// Boolean flag whether message is an alert
        /// </summary>
        public Boolean IsAlert { get; }

        /// <summary>
        /// Timestamp of expiration, might be null if absent
        /// </summary>
        public DateTime? Expiration { get; }
    }
}
