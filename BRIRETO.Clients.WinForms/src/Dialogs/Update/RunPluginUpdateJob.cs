/*
 * Runs one plugin update: it downloads the job's link through IDownloadUpdate, then hands the file
 * to IInstallPluginUpdate. Progress strings are localized here and passed on together with the
 * job, so the receiver knows which update each message belongs to.
 */
using System;
using System.Threading;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public interface IRunPluginUpdateJob
    {
        bool Run(UpdateJob job, Action<UpdateJob, string> reportProgress, CancellationToken cancellationToken);
    }

    public class RunPluginUpdateJob : IRunPluginUpdateJob
    {
        readonly IDownloadUpdate _downloadUpdate;
        readonly IInstallPluginUpdate _installPluginUpdate;
        readonly IGetLocalization _getLocalization;

        public RunPluginUpdateJob(
            IDownloadUpdate downloadUpdate,
            IInstallPluginUpdate installPluginUpdate,
            IGetLocalization getLocalization)
        {
            _downloadUpdate = downloadUpdate;
            _installPluginUpdate = installPluginUpdate;
            _getLocalization = getLocalization;
        }

        /// <summary>
        /// Returns false when cancelled before starting, when the download yields no path, or when
        /// installing returns false. It also returns false when a cancel arrives between download
        /// and install, in which case installing is skipped.
        /// </summary>
        public bool Run(UpdateJob job, Action<UpdateJob, string> reportProgress, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }

            return DownloadUpdate(job.UpdateInfo, job, reportProgress, cancellationToken)
                .Map(filePath => Install(filePath, job, reportProgress, cancellationToken))
                .IfNone(false);
        }

        private Option<string> DownloadUpdate(UpdateInfo info, UpdateJob job, Action<UpdateJob, string> reportProgress,
            CancellationToken cancellationToken)
        {
            // Adapts the job-aware reporter to LocalizingHandler by localizing each message before
            // forwarding it.
            return _downloadUpdate.Download(
                info.Link, (format, args) => reportProgress(job, Localize(format, args)),
                cancellationToken);
        }

        private bool Install(string filePath, UpdateJob job, Action<UpdateJob, string> reportProgress,
            CancellationToken cancellationToken)
        {
            // A second cancellation check, because the download may take long and the token can be
            // cancelled during it.
            if (cancellationToken.IsCancellationRequested)
            {
                return false;
            }

            return _installPluginUpdate.Install(filePath, (format, args) => reportProgress(job, Localize(format, args)));
        }

        private string Localize(string englishText, params object[] args)
        {
            return _getLocalization.Get(englishText, args);
        }
    }
}
