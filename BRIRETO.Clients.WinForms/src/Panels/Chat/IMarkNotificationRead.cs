/*
 * Declares an operation that marks one notification message as read.
 */
using BRIRETO.Api.Messaging.Notifications;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IMarkNotificationRead {
    void Mark(NotificationMessage message);
  }
}
