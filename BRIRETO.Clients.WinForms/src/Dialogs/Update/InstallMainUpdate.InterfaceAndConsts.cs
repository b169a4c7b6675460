/*
 * Declares installation of a main update from a file path, along with a flag marking it critical.
 * It also holds the /verysilent command-line argument as a shared compile-time constant, which is
 * inlined wherever it is used.
 */
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;
using BRIRETO.Common;
using BRIRETO.Common.Logging;
using BRIRETO.Utils.Files;
using BRIRETO.Utils.Logging;
using BRIRETO.Utils.Processes;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IInstallMainUpdate {
    void Install(string filePath, bool isCritical);
  }

  public static class UpdaterConsts {
    public const string VerySilentArgument = "/verysilent";
  }
}
