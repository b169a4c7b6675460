/*
 * View contract for a single-receiver notification panel bound to
 * SingleNotificationPanelPresenter, exposing ReceiverName, clearing messages, refreshing status
 * and adding NotificationMessage entries.
 */
using BRIRETO.WinForms.Classes;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Api.Internal.Messaging;
using BRIRETO.Api;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface ISingleNotificationPanelView : IView<SingleNotificationPanelPresenter> {
    string ReceiverName { get; }
    void ClearMessages();
    void RefreshStatus();
    void AddMessage(NotificationMessage notification);
  }
}
