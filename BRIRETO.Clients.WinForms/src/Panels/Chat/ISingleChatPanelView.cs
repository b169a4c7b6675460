/*
 * View contract for a single-receiver chat panel bound to SingleChatPanelPresenter; it exposes
 * ReceiverName, refreshes status, and adds messages either as ChatMessage objects or as message
 * and source strings.
 */
using BRIRETO.WinForms.Classes;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Internal.Messaging;
using BRIRETO.Api;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface ISingleChatPanelView : IView<SingleChatPanelPresenter> {
    string ReceiverName { get; }
    void ClearMessages();
    void RefreshStatus();
    void AddIncomingMessage(ChatMessage chatMessage);
    void AddOutgoingMessage(ChatMessage chatMessage);
    void AddNewMessage(string message, string source);
  }
}
