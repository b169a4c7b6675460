using System.Net;
using BRIRETO.Clients.WinForms.Classes.Extensions;
using BRIRETO.Clients.WinForms.Utils;
using BRIRETO.Common.Extensions;
using LanguageExt;
using BRIRETO.Common;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IGetWebClientUpdateFilePath {
    Option<string> Get(WebClient webClient);
  }
}
