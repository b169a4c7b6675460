/*
 * Contract to install a plugin update from a file, reporting progress and returning a bool.
 */
namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IInstallPluginUpdate {
    bool Install(string filePath, LocalizingHandler reportProgress);
  }
}
