/*
 * Declares a factory contract whose Create method returns a RollBackDialog.
 */
namespace BRIRETO.Clients.WinForms.Dialogs.Rollbacks {
  public interface ICreateRollbackDialog {
    RollBackDialog Create();
  }
}
