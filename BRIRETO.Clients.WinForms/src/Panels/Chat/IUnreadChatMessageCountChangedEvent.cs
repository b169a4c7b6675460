/*
 * Exposes an event with no arguments, so subscribers must query the new unread count themselves.
 */
using BRIRETO.Api.Internal.Messaging;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IUnreadChatMessageCountChangedEvent {
    event System.Action UnreadChatMessageCountChanged;
  }
}
