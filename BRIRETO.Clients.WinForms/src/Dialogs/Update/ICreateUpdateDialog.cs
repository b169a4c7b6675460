/*
 * Declares a factory that builds an UpdateDialog around the given main UpdateJob.
 */
using BRIRETO.Clients.WinForms.Classes.Extensions;
using BRIRETO.SimpleInjector.Interfaces;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface ICreateUpdateDialog {
    UpdateDialog Create(UpdateJob mainUpdate);
  }
}
