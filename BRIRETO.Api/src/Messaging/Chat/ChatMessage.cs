using BRIRETO.Api.Users;
using System;

namespace BRIRETO.Api.Messaging.Chat
{
    /// <summary>
    /// Describes a chat message
    /// </summary>
    public sealed class ChatMessage
    {
        public ChatMessage(String message, User fromUser, User toUser, DateTime timestamp, Boolean isAlert)
        {
            Message = message ?? throw new ArgumentNullException(nameof(message));
            FromUser = fromUser;
            ToUser = toUser ?? throw new ArgumentNullException(nameof(toUser));
            Timestamp = timestamp;
            IsAlert = isAlert;
        }

        /// <summary>
        /// The text of the chat message
        /// </summary>
        public String Message { get; }

        /// <summary>
        /// Sender of the chat message, null if the service has sent the message
        /// </summary>
        public User FromUser { get; }

        /// <summary>
        /// Receiver of the chat message
        /// </summary>
        public User ToUser { get; }

        /// <summary>
        /// Date and time of the chat message
        /// </summary>
        public DateTime Timestamp { get; }

        /// <summary>
        /// Boolean flag whether message is an alert
        /// </summary>
        public Boolean IsAlert { get; }
    }
}
