using BRIRETO.Clients.WinForms.Classes.Helpers;
using BRIRETO.Clients.WinForms.Utils.Exceptions;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IVerifySignature {
    void Verify(string fileName);
  }
}
