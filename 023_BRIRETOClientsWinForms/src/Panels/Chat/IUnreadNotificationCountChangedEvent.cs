using BRIRETO.Api.Internal.Commands.Messaging;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IUnreadNotificationCountChangedEvent {
    event System.Action UnreadNotificationCountChanged;
  }
}
