/*
 * Declares Start, which launches a process from a ProcessStartInfo and returns nothing.
 */
using System.Diagnostics;
using BRIRETO.Utils.Files;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IStartProcess {
    void Start(ProcessStartInfo processStartInfo);
  }
}
