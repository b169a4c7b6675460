/*
 * Factory that builds each UpdateDialog with the same four collaborators, so CheckUpdates only has
 * to supply the job. The dependencies are null-checked once, at construction, rather than on each
 * Create call.
 */
using System;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public interface ICreateUpdateDialog
    {
        UpdateDialog Create(UpdateJob mainUpdate);
    }

    public class CreateUpdateDialog : ICreateUpdateDialog
    {
        readonly ILaunchThread _launchThread;
        readonly IGetLocalization _getLocalization;
        readonly IInstallMainUpdate _installMainUpdate;
        readonly IDownloadUpdate _downloadUpdate;

        public CreateUpdateDialog(
            ILaunchThread launchThread, 
            IGetLocalization getLocalization,
            IInstallMainUpdate installMainUpdate,
            IDownloadUpdate downloadUpdate)
        {
            _launchThread = launchThread ?? throw new ArgumentNullException(nameof(launchThread));
            _getLocalization = getLocalization ?? throw new ArgumentNullException(nameof(getLocalization));
            _installMainUpdate = installMainUpdate ?? throw new ArgumentNullException(nameof(installMainUpdate));
            _downloadUpdate = downloadUpdate ?? throw new ArgumentNullException(nameof(downloadUpdate));
        }

        /// <summary>
        /// Returns a new dialog on every call. The caller owns it and must dispose it, as
        /// CheckUpdates does with its using block.
        /// </summary>
        public UpdateDialog Create(UpdateJob mainUpdate)
        {
            return new UpdateDialog(
                _launchThread,
                _getLocalization,
                _installMainUpdate, 
                _downloadUpdate, 
                mainUpdate);
        }
    }
}
