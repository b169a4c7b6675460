using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;
using System.Collections.Generic;

namespace BRIRETO.Api.Messaging.Chat
{
    public interface IChatApi
    {
        /// <summary>
        /// Occurs when a new <c>ChatMessageReceived</c> has arrived.
        /// </summary>
        event GFApiEventHandler<ChatMessageEventArgs> ChatMessageReceived;

        /// <summary>
        /// Gets active chat messages.
        /// </summary>
        IReadOnlyList<ChatMessage> Get();

        void SendMessage(UserID userID,  string message);

        void SendAlert(UserID userID, string message);
    }
}
