/*
 * Declares a single Execute operation that takes no arguments and returns nothing.
 */
namespace BRIRETO.Clients.WinForms.Dialogs.Rollbacks {
  public interface IRollback {
    void Execute();
  }
}
