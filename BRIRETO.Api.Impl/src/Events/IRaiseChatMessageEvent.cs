/*
 * Raises a received chat message for one ChatMessage.
 */
using BRIRETO.Api.Messaging.Chat;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseChatMessageEvent
    {
        void Raise(ChatMessage chatMessage);
    }
}
