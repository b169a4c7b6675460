/*
 * Declares retrieval of chat messages as read-only lists, returning either all messages or only
 * unread ones.
 */
using BRIRETO.Api.Messaging.Chat;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IGetChatMessages {
    IReadOnlyList<ChatMessage> GetAll();
    IReadOnlyList<ChatMessage> GetUnread();
  }
}
