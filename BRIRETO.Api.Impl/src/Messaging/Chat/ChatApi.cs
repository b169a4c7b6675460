/*
 * Exposes chat as a thin facade: reads come from the shared message store, sends go to the send
 * component, and event subscriptions are forwarded to the chat event source.
 */
using System.Collections.Generic;

using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Impl.Events;

namespace BRIRETO.Api.Impl.Messaging.Chat
{
    internal class ChatApi : IChatApi
    {
        private readonly IChatMessageEvent _chatMessageEvent;
        private readonly ISendChatMessage _sendChatMessage;
        private readonly IChatMessages _chatMessages;

        /// <summary>
        /// Handlers are stored on the injected event object, not here, so they share one handler
        /// list with whatever raises ChatMessage there.
        /// </summary>
        public event GFApiEventHandler<ChatMessageEventArgs> ChatMessageReceived
        {
            add => _chatMessageEvent.ChatMessage += value;
            remove => _chatMessageEvent.ChatMessage -= value;
        }

        internal ChatApi(IChatMessageEvent chatMessageEvent,
                         ISendChatMessage sendChatMessage,
                         IChatMessages chatMessages)
        {
            _chatMessageEvent = chatMessageEvent;
            _sendChatMessage = sendChatMessage;
            _chatMessages = chatMessages;
        }

        /// <summary>
        /// Returns whatever list the store holds now; nothing is copied or filtered here.
        /// </summary>
        public IReadOnlyList<ChatMessage> Get() => _chatMessages.Get();

        public void SendMessage(UserID userID, string message)
        {
            _sendChatMessage.SendMessage(userID, message);
        }

        public void SendAlert(UserID userID, string message)
        {
            _sendChatMessage.SendAlert(userID, message);
        }
    }
}
