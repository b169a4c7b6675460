/*
 * Declares plugin update execution. Run takes the job, a progress callback that receives the job
 * and a string, and a CancellationToken, and it returns a bool.
 */
using System.Threading;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;
using BRIRETO.Common;
using BRIRETO.Common.Logging;
using BRIRETO.Utils.Files;
using BRIRETO.Utils.Logging;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IRunPluginUpdateJob {
    bool Run(UpdateJob job, System.Action<UpdateJob, string> reportProgress, CancellationToken cancellationToken);
  }
}
