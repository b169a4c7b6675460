/*
 * Declares retrieval of notification messages as read-only lists, returning either all
 * notifications or only unread ones.
 */
using BRIRETO.Api.Messaging.Notifications;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IGetNotifications {
    IReadOnlyList<NotificationMessage> GetAll();
    IReadOnlyList<NotificationMessage> GetUnread();
  }
}
