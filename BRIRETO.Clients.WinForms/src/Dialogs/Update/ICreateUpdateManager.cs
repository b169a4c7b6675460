/*
 * Declares a factory that returns an UpdateManager from the Web_References.UpdateManager
 * namespace.
 */
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface ICreateUpdateManager {
    UpdateManager Create();
  }
}
