/*
 * View contract for a chat panel bound to ChatPanelPresenter: clearing messages, adding incoming
 * and outgoing ChatMessage entries, refreshing Dests and setting hot state.
 */
using BRIRETO.WinForms.Classes;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Internal.Messaging;
using BRIRETO.Api;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IChatPanelView : IView<ChatPanelPresenter> {
    void ClearMessages();
    void AddIncomingMessage(ChatMessage message);
    void AddOutgoingMessage(ChatMessage message);
    void RefreshDests();
    void SetHot();
  }
}
