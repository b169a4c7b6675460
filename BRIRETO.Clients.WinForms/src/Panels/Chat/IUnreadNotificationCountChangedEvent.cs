
/*
 * Contract exposing a parameterless event for unread notification count changes; no count is
 * passed.
 */
namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IUnreadNotificationCountChangedEvent {
    event System.Action UnreadNotificationCountChanged;
  }
}
