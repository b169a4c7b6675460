using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Messaging.Chat
{
    /// <summary>
    /// Describes an event args of a chat message event
    /// </summary>
    public sealed class ChatMessageEventArgs : GFApiEventArgs
    {
        public ChatMessageEventArgs(ChatMessage chatMessage)
        {
            ChatMessage = chatMessage;
        }

        public ChatMessage ChatMessage { get; }
    }
}
