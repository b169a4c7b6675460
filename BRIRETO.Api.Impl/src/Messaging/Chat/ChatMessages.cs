/*
 * Holds chat history in an immutable LanguageExt list, which Set replaces wholesale and Add
 * extends.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Messaging.Chat;
using LanguageExt;

namespace BRIRETO.Api.Impl.Messaging.Chat
{
    internal class ChatMessages : IChatMessages
    {
        private Lst<ChatMessage> _chat;

        public IReadOnlyList<ChatMessage> Get()
        {
            return _chat;
        }

        public void Set(IReadOnlyList<ChatMessage> messages)
        {
            // Sorting by Timestamp happens only here; Add appends at the end, so a later-added
            // older message stays last.
            _chat = new Lst<ChatMessage>(messages.OrderBy(x => x.Timestamp));
        }

        public void Add(ChatMessage chatMessage)
        {
            _chat = _chat.Add(chatMessage);
        }
    }
}
