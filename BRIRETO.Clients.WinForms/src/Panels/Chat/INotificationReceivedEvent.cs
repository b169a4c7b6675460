
/*
 * Contract exposing a parameterless notification-received event that passes no data to handlers.
 */
namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface INotificationReceivedEvent {
    event System.Action NotificationReceived;
  }
}
