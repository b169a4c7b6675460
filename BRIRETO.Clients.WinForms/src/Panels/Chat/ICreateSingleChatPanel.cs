/*
 * Declares a factory that builds a SingleChatPanel for a given receiver string.
 */
namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface ICreateSingleChatPanel {
    SingleChatPanel Create(string receiver);
  }
}
