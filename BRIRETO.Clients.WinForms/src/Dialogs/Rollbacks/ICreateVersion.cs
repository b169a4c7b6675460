/*
 * Defines a contract that turns a version string into a System.Version.
 */
using System;

namespace BRIRETO.Clients.WinForms.Dialogs.Rollbacks {
  public interface ICreateVersion {
    Version Create(string stringVersion);
  }
}
