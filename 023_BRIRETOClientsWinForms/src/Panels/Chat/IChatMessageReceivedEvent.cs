using BRIRETO.Api.Internal.Commands.Chat;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IChatMessageReceivedEvent {
    event System.Action ChatMessageReceived;
  }
}
