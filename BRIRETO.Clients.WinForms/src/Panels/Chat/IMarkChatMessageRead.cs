/*
 * Declares an operation that marks one chat message as read.
 */
using BRIRETO.Api.Messaging.Chat;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IMarkChatMessageRead {
    void Mark(ChatMessage chatMessage);
  }
}
