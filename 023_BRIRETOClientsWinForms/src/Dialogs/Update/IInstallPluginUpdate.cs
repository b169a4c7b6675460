using BRIRETO.Clients.WinForms.Classes.Extensions;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;
using BRIRETO.SimpleInjector.Interfaces;
using BRIRETO.Common;
using BRIRETO.Common.Logging;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IInstallPluginUpdate {
    bool Install(string filePath, LocalizingHandler reportProgress);
  }
}
