/*
 * Declares how update jobs are built: the main job from the current version string plus an
 * UpdateInfo, and a rollback job from an UpdateInfo alone.
 */
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface ICreateUpdateJob {
    UpdateJob CreateMainUpdateJob(string curVersion, UpdateInfo mainUpdateInfo);
    UpdateJob CreateRollbackJob(UpdateInfo version);
  }
}
