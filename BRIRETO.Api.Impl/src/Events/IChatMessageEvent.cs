/*
 * Exposes ChatMessage, which carries ChatMessageEventArgs.
 */
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IChatMessageEvent
    {
        event GFApiEventHandler<ChatMessageEventArgs> ChatMessage;
    }
}
