/*
 * Declares the update-download contract. Download takes a link, a progress callback in
 * format-and-arguments form, and a CancellationToken. It returns a LanguageExt Option<string>, so
 * callers handle the None case rather than checking for null.
 */
using LanguageExt;
using System.Threading;
using BRIRETO.Clients.WinForms.Classes.Exceptions;
using BRIRETO.Clients.WinForms.Classes.Helpers;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Utils.Exceptions;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public delegate void LocalizingHandler(string format, params object[] args);

  public interface IDownloadUpdate {
    Option<string> Download(string link, LocalizingHandler reportProgress, CancellationToken cancellationToken);
  }
}
