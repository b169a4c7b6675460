/*
 * Contract for checking a named file's signature, with no return value.
 */
namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IVerifySignature {
    void Verify(string fileName);
  }
}
