/*
 * View contract for a notification panel bound to NotificationPanelPresenter; unlike the chat
 * panel view, it only adds incoming NotificationMessage entries and has no outgoing ones.
 */
using BRIRETO.WinForms.Classes;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Internal.Messaging;
using BRIRETO.Api;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface INotificationPanelView : IView<NotificationPanelPresenter> {
    void ClearMessages();
    void AddIncomingMessage(NotificationMessage message);
    void RefreshDests();
    void SetHot();
  }
}
