/*
 * Declares Run, which takes a ProcessStartInfo and returns the resulting Process.
 */
using System.Diagnostics;
using BRIRETO.Utils.Files;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IRunProcessSynchronous {
    Process Run(ProcessStartInfo processStartInfo);
  }
}
