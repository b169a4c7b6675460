/*
 * Declares Run, which accepts any number of Actions through a params array.
 */
using System;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IRunParallel {
    void Run(params Action[] actions);
  }
}
