using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    /// <summary>
    /// Offers the new version found by the update check: Update downloads the installer on a worker
    /// thread, reporting progress in the job's row, and starts it; the application then exits. Closing
    /// during a download cancels it.
    /// </summary>
    public class UpdateDialog : DialogBase
    {
        private readonly ILaunchThread _launchThread;
        private readonly IGetLocalization _getLocalization;
        private readonly IInstallMainUpdate _installMainUpdate;
        private readonly IDownloadUpdate _downloadUpdate;
        private readonly UpdateJob _job;
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private readonly UpdateJobListView lvJobs = new UpdateJobListView { Dock = DockStyle.Fill, ReadOnly = true };
        private readonly Button btUpdate = new Button();
        private readonly Button btCancel = new Button { DialogResult = DialogResult.Cancel };
        private bool _isInProgress;
        private bool _isSuccess;

        public UpdateDialog(ILaunchThread launchThread, IGetLocalization getLocalization,
            IInstallMainUpdate installMainUpdate, IDownloadUpdate downloadUpdate, UpdateJob mainUpdate)
        {
            _launchThread = launchThread ?? throw new ArgumentNullException(nameof(launchThread));
            _getLocalization = getLocalization ?? throw new ArgumentNullException(nameof(getLocalization));
            _installMainUpdate = installMainUpdate ?? throw new ArgumentNullException(nameof(installMainUpdate));
            _downloadUpdate = downloadUpdate ?? throw new ArgumentNullException(nameof(downloadUpdate));
            _job = mainUpdate ?? throw new ArgumentNullException(nameof(mainUpdate));

            Text = _getLocalization.Get("Update");
            ClientSize = new Size(560, 180);
            StoreParameters = false;
            var lbMessage = new Label
            {
                Dock = DockStyle.Top, Height = 40, Padding = new Padding(8),
                Text = _getLocalization.Get(_job.IsCritical
                    ? "A mandatory update of {0} is available. The application will close after the update."
                    : "A new version of {0} is available.", _job.Title)
            };
            btUpdate.Text = _getLocalization.Get("Update");
            btUpdate.Click += (s, e) => StartUpdate();
            btCancel.Text = _getLocalization.Get(_job.IsCritical ? "Exit" : "Later");
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            var btReleaseNotes = new Button { Text = _getLocalization.Get("Release Notes"), AutoSize = true };
            btReleaseNotes.Click += (s, e) =>
            {
                using (var dlg = new ReleaseNotesDialog(lvJobs.List))
                    dlg.ShowDialog();
            };
            buttons.Controls.AddRange(new Control[] { btCancel, btUpdate, btReleaseNotes });
            Controls.Add(lvJobs);
            Controls.Add(buttons);
            Controls.Add(lbMessage);
            AcceptButton = btUpdate;
            CancelButton = btCancel;
            lvJobs.List.Add(_job);
        }

        public bool IsUpdateSuccess() => _isSuccess;

        private void StartUpdate()
        {
            btUpdate.Enabled = false;
            _isInProgress = true;
            _launchThread.Launch(() =>
            {
                try
                {
                    _downloadUpdate.Download(_job.UpdateInfo.Link, ReportProgress, _cancellation.Token)
                        .IfSome(path =>
                        {
                            ReportProgress("Installing...");
                            _installMainUpdate.Install(path, _job.IsCritical);
                            _isSuccess = true;
                        });
                }
                catch (Exception ex)
                {
                    ReportProgress("Failed to run ({0})", ex.Message);
                }
                finally
                {
                    _isInProgress = false;
                    this.TryInvoke(() =>
                    {
                        if (_isSuccess)
                            DialogResult = DialogResult.OK;
                        else
                            btUpdate.Enabled = true;
                    });
                }
            });
        }

        private void ReportProgress(string format, params object[] args)
        {
            var text = _getLocalization.Get(format, args);
            this.TryInvoke(() =>
            {
                _job.Progress = text;
                lvJobs.RefreshList();
            });
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (_isInProgress)
            {
                e.Cancel = MessageBox.Show(this, Resources.Localize("Are you sure you want to interrupt the update?"),
                    Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No;
                if (!e.Cancel)
                    _cancellation.Cancel();
            }
            base.OnFormClosing(e);
        }
    }
}
