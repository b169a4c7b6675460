/*
 * Contract that yields an optional update file path from a WebClient.
 */
using System.Net;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IGetWebClientUpdateFilePath {
    Option<string> Get(WebClient webClient);
  }
}
