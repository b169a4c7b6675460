/*
 * Contract with a single parameterless, void Register method for a chat message observer.
 */
using BRIRETO.Api.Messaging.Chat;
using BRIRETO.Api;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Utils;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Panels.Chat {
  public interface IRegisterChatMessageObserver {
    void Register();
  }
}
