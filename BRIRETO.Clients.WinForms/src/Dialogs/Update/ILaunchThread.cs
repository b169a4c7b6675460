/*
 * Declares a single Launch method that takes an Action to run.
 */
using System;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface ILaunchThread {
    void Launch(Action action);
  }
}
