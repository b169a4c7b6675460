/*
 * Declares an alert contract whose Show method returns a boolean outcome to the caller.
 */
namespace BRIRETO.Clients.WinForms.Dialogs.Rollbacks {
  public interface IShowRollbackAlert {
    bool Show();
  }
}
