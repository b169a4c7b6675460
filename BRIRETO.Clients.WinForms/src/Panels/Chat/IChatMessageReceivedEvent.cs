
/*
 * Contract exposing a parameterless chat-message-received event that passes no data to handlers.
 */
namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IChatMessageReceivedEvent {
    event System.Action ChatMessageReceived;
  }
}
