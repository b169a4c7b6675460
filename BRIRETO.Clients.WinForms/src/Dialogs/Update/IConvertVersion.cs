/*
 * Declares a string-to-string conversion applied to version text.
 */
using System;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;
using BRIRETO.Utils.Extensions.System;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IConvertVersion {
    string Convert(string version);
  }
}
