/*
 * Builds rollback dialogs: the six collaborators are received once, checked for null, and handed
 * unchanged to a new RollBackDialog on each Create call. Nothing is shared between dialogs except
 * these injected objects, so every dialog works with the same update manager factory, alert, job
 * factory, downloader, installer and thread launcher.
 */
using System;
using BRIRETO.Clients.WinForms.Dialogs.Update;
using BRIRETO.Api.Connection;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Dialogs.Rollbacks
{
    public class CreateRollbackDialog : ICreateRollbackDialog
    {
        private readonly ICreateUpdateManager _createUpdateManager;
        private readonly IShowRollbackAlert _showRollbackAlert;
        private readonly ICreateUpdateJob _createUpdateJob;
        private readonly IDownloadUpdate _downloadUpdate;
        private readonly IInstallMainUpdate _installMainUpdate;
        private readonly ILaunchThread _launchThread;

        public CreateRollbackDialog(
            ICreateUpdateManager createUpdateManager,
            IShowRollbackAlert showRollbackAlert,
            ICreateUpdateJob createUpdateJob,
            IDownloadUpdate downloadUpdate,
            IInstallMainUpdate installMainUpdate,
            ILaunchThread launchThread
            )
        {
            // Each dependency is checked here, so a missing one fails when this factory is
            // composed rather than later, when a user opens the dialog.
            _createUpdateManager = createUpdateManager ?? throw new ArgumentNullException(nameof(createUpdateManager));
            _showRollbackAlert = showRollbackAlert ?? throw new ArgumentNullException(nameof(showRollbackAlert));
            _createUpdateJob = createUpdateJob ?? throw new ArgumentNullException(nameof(createUpdateJob));
            _downloadUpdate = downloadUpdate ?? throw new ArgumentNullException(nameof(downloadUpdate));
            _installMainUpdate = installMainUpdate ?? throw new ArgumentNullException(nameof(installMainUpdate));
            _launchThread = launchThread ?? throw new ArgumentNullException(nameof(launchThread));
        }

        /// <summary>
        /// Returns a new dialog on every call; the caller owns it and must dispose it, as
        /// Rollback.Execute does with a using block.
        /// </summary>
        public RollBackDialog Create()
        {
            return new RollBackDialog(
                _createUpdateManager,
                _showRollbackAlert,
                _createUpdateJob,
                _downloadUpdate,
                _installMainUpdate,
                _launchThread
                );
        }
    }
}
