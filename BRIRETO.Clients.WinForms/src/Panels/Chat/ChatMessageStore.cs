/*
 * Tracks a read flag for every chat message the client knows about, and tells listeners when
 * messages arrive or the unread count moves. Register hooks the client's chat and login events. A
 * completed login rebuilds the map from the client's message list with every entry unread, and
 * each received message adds one unread entry. Readers use GetAll and GetUnread, and Mark flips a
 * flag once. Nothing enters the map until Register has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Clients.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Panels.Chat
{
    public class ChatMessageStore : IRegisterChatMessageObserver, IGetChatMessages, IMarkChatMessageRead, IChatMessageReceivedEvent, IUnreadChatMessageCountChangedEvent
    {
        private readonly IGetClient _getClient;

        /// <summary>
        /// Maps each message to whether it has been marked read; false means unread.
        /// </summary>
        private readonly IDictionary<ChatMessage, bool>
            _messageIsReadDictionary = new Dictionary<ChatMessage, bool>();

        public ChatMessageStore(IGetClient getClient)
        {
            _getClient = getClient;
        }
        public event Action ChatMessageReceived;
        public event Action UnreadChatMessageCountChanged;

        private ITalriTia Client => _getClient.Get();

        public void Register()
        {
            Client.Messaging.Chat.ChatMessageReceived += TalriTia_OnChatMessageReceived;
            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
        }

        public IReadOnlyList<ChatMessage> GetAll()
        {
            return _messageIsReadDictionary.Keys.ToList();
        }

        public IReadOnlyList<ChatMessage> GetUnread()
        {
            return _messageIsReadDictionary.Where(pair => !pair.Value).Select(pair => pair.Key).ToList();
        }

        public void Mark(ChatMessage chatMessage)
        {
            // The message must already be in the map, or the indexer throws KeyNotFoundException.
            // An already-read message returns early, so the count-changed event fires only on the
            // first mark.
            if (_messageIsReadDictionary[chatMessage])
                return;

            _messageIsReadDictionary[chatMessage] = true;
            UnreadChatMessageCountChanged?.Invoke();
        }

        private void TalriTia_OnLoginCompleted(ITalriTia api, LoginCompleteEventArgs arg)
        {
            // Clearing first makes a repeated login replace the previous contents instead of
            // adding to them, and every restored message starts out unread.
            _messageIsReadDictionary.Clear();
            foreach (var chatMessage in Client.Messaging.Chat.Get())
            {
                _messageIsReadDictionary.Add(chatMessage, false);
            }

            UnreadChatMessageCountChanged?.Invoke();
        }

        private void TalriTia_OnChatMessageReceived(ITalriTia api, ChatMessageEventArgs e)
        {
            AddChatMessage(e.ChatMessage);
        }

        private void AddChatMessage(ChatMessage message)
        {
            // Add throws ArgumentException if an equal message is already stored. Both events then
            // fire, the received event before the count change.
            _messageIsReadDictionary.Add(message, false);
            ChatMessageReceived?.Invoke();
            UnreadChatMessageCountChanged?.Invoke();
        }
    }
}
