/*
 * Declares the update-check contract. Its parameterless Check returns the nested
 * CheckUpdates.UpdateResult type, so every implementation and caller depends on CheckUpdates.
 */
using BRIRETO.Clients.WinForms.Classes.Exceptions;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;
using BRIRETO.Common.Logging;
using LanguageExt;
using BRIRETO.Common;
using BRIRETO.Domain.Liquidation.Common;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface ICheckUpdates {
    CheckUpdates.UpdateResult Check();
  }

}
