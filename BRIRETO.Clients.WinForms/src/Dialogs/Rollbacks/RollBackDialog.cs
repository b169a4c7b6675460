/*
 * Shows the installed version and lists earlier releases fetched asynchronously from an update web
 * service, one job per release, with a release-notes column. Choosing one starts a background
 * download whose progress and result reach the status strip through ReportProgress, which moves
 * itself onto the UI thread. IsInProgress and IsSuccess are the state shared between the worker
 * thread, the action-list refresh and the closing prompt. A successful download stores the file
 * path, reveals Install, and Install runs the installer and ends the process. Closing during a
 * download can cancel it through the shared cancellation token.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs.Update;
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using LanguageExt;

// ReSharper disable RedundantDelegateCreation
namespace BRIRETO.Clients.WinForms.Dialogs.Rollbacks
{
    public class RollBackDialog : DialogBase
    {
        /// <summary>
        /// All six collaborators are required; the constructor throws ArgumentNullException for any
        /// null.
        /// </summary>
        private readonly ICreateUpdateManager _createUpdateManager;
        private readonly IShowRollbackAlert _showRollbackAlert;
        private readonly ICreateUpdateJob _createUpdateJob;
        private readonly IDownloadUpdate _downloadUpdate;
        private readonly IInstallMainUpdate _installMainUpdate;
        private readonly ILaunchThread _launchThread;
        /// <summary>
        /// A single source for the dialog's lifetime; cancelling it on close stops the running
        /// download.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Some only after a download returned a file; InstallClick does nothing while this is
        /// None.
        /// </summary>
        private Option<string> _downloadedFilePath;
        private bool IsInProgress { get; set; }
        private bool IsSuccess { get; set; }

        private enum StatusIcon
        {
            None,
            Working,
            Error,
            Completed
        }
        private StatusIcon _currentStatusIcon;

        public RollBackDialog( ICreateUpdateManager createUpdateManager,
            IShowRollbackAlert showRollbackAlert,
            ICreateUpdateJob createUpdateJob,
            IDownloadUpdate downloadUpdate,
            IInstallMainUpdate installMainUpdate,
            ILaunchThread launchThread)
        {
            _createUpdateManager = createUpdateManager ?? throw new ArgumentNullException(nameof(createUpdateManager));
            _showRollbackAlert = showRollbackAlert ?? throw new ArgumentNullException(nameof(showRollbackAlert));
            _createUpdateJob = createUpdateJob ?? throw new ArgumentNullException(nameof(createUpdateJob));
            _downloadUpdate = downloadUpdate ?? throw new ArgumentNullException(nameof(downloadUpdate));
            _installMainUpdate = installMainUpdate ?? throw new ArgumentNullException(nameof(installMainUpdate));
            _launchThread = launchThread ?? throw new ArgumentNullException(nameof(launchThread));

            _cancellationTokenSource = new CancellationTokenSource();
            _downloadedFilePath = Option<string>.None;

            InitializeComponent();

            // Adds a release-notes column that reads UpdateInfo from each listed job.
            lvRollback.ColumnView.AddColumns(new InfoColumn<UpdateJob> ("Release Notes", new DelegateField<UpdateJob, UpdateInfo> ( o => o.UpdateInfo ), Properties.Resources.information, lvRollback));

            lvRollback.ResetView();

            // Install has no other visibility rule, so it stays hidden until a download succeeds;
            // rollback visibility is recomputed by actionList1_Update.
            actInstall.Visible = false;
            actRollback.Visible = false;
        }

        /// <summary>
        /// A null selection gives None, so the click is ignored.
        /// </summary>
        private void RollBackClick ( object a, EventArgs __ ) =>
            Prelude.Optional ( lvRollback.SelectedObject )
                .IfSome ( rollbackJob => DownloadRollbackUpdate ( rollbackJob ) );

        private void DownloadRollbackUpdate(UpdateJob rollbackJob) {
            // Declining sets DialogResult to Cancel, which closes the form when it was shown with
            // ShowDialog.
            if (!PromptToConfirmRollback()) {
                DialogResult = DialogResult.Cancel;
                return;
            }

            actRollback.Visible = false;

            // Set before the thread starts so the action refresh and the closing prompt already
            // see the download as running.
            IsInProgress = true;
            _launchThread.Launch(() => {
                try
                {
                    // Runs on the worker thread; ReportWorking forwards progress text to the UI
                    // thread, and None means no file was produced.
                    _downloadedFilePath = _downloadUpdate.Download(
                        rollbackJob.UpdateInfo.Link,
                        ReportWorking,
                        _cancellationTokenSource.Token);
                    Invoke(() =>
                    {
                        // UI updates are marshalled back; on None the last progress text is kept
                        // and only the icon turns to Error.
                        _downloadedFilePath
                            .Match(
                                _ =>
                                {
                                    ReportProgress("Press install to exit application and start installation", null,
                                        StatusIcon.Completed);
                                    actInstall.Visible = true;
                                    IsSuccess = true;
                                },
                                () =>
                                {
                                    ReportProgress(tsStatus.Text, null,
                                        StatusIcon.Error);
                                    actInstall.Visible = false;
                                    IsSuccess = false;
                                });
                        actRollback.Visible = true;
                    });
                }
                catch (Exception ex)
                {
                    // Called from the worker thread; ReportProgress marshals it to the UI thread
                    // itself.
                    ReportError("Cannot start download process: {0}", ex.Message);
                }
                finally
                {
                    // Cleared on every path so the dialog can close without a prompt afterwards.
                    IsInProgress = false;
                }
            });
        }

        private bool PromptToConfirmRollback() => _showRollbackAlert.Show();

        private void Invoke ( Action action ) => this.TryInvoke ( action );


        /// <summary>
        /// Assigns the image only on a change, so repeated Working reports do not reset the strip
        /// image.
        /// </summary>
        private void SetStatusIcon(StatusIcon statusIcon)
        {
            if (_currentStatusIcon == statusIcon)
                return;

            _currentStatusIcon = statusIcon;
            tsStatus.Image = GetStatusIconImage(statusIcon);
        }

        private Image GetStatusIconImage(StatusIcon statusIcon)
        {
            switch (statusIcon)
            {
                case StatusIcon.None:
                    return null;
                case StatusIcon.Working:
                    return Properties.Resources.progress;
                case StatusIcon.Error:
                    return Properties.Resources.RedBullet;
                case StatusIcon.Completed:
                    return Properties.Resources.GreenBullet;
                default:
                    // Any value outside the four members throws rather than showing no icon.
                    throw new ArgumentOutOfRangeException(nameof(statusIcon), statusIcon, null);
            }
        }

        private void ReportError(string errText, params object[] args)
        {
            ReportProgress(errText, args, StatusIcon.Error);
        }

        private void ReportWorking(string format, params object[] args)
        {
            ReportProgress(format, args, StatusIcon.Working);

        }

        /// <summary>
        /// On a non-UI thread it re-queues itself via TryInvoke and returns; args are passed with
        /// msg to Resources.Localize.
        /// </summary>
        private void ReportProgress(string msg, object[] args = null, StatusIcon icon = StatusIcon.None)
        {
            if (InvokeRequired)
            {
                Invoke(() => ReportProgress(msg, args, icon));
                return;
            }

            SetStatusIcon(icon);
            tsStatus.Text = Resources.Localize(msg, args);
        }

        private void VersionsRefreshClick ( object a, EventArgs __ ) { RefreshVersions(); }

        private void RefreshVersions()
        {
            // Cleared before the request so stale versions do not stay selectable while the call
            // is pending.
            lvRollback.List.Clear ();

            ReportProgress("Checking for previous versions...", null, StatusIcon.Working);

            try
            {
                // A fresh proxy per refresh; the completion handler unsubscribes itself from it.
                UpdateManager client = _createUpdateManager.Create ();
                client.GetPreviousVersionsCompleted += GetPreviousVersionsCompleted;
                client.GetPreviousVersionsAsync(Global.Labeling.BrandID, Global.Labeling.ClientTypeID, "4.0",
                    GetCurrentVersion());
            }
            catch (Exception ex)
            {
                // Only catches failures to create the proxy or start the call; errors of the call
                // itself arrive in the completion event.
                ReportError(ex.Message);
            }
        }

        /// <summary>
        /// Completion of the asynchronous call started in RefreshVersions; the list is cleared
        /// again so a repeated refresh does not append duplicates.
        /// </summary>
        private void GetPreviousVersionsCompleted(object sender, GetPreviousVersionsCompletedEventArgs eventArgs)
        {     
            ((UpdateManager)sender).GetPreviousVersionsCompleted -= GetPreviousVersionsCompleted;
            lvRollback.List.Clear();
            // Error is checked first because reading Result on a failed event-based call throws.
            if (eventArgs.Error != null)
            {
                ReportError("Error during connecting to service");
                return;
            }

            // A delivered response can still report failure through OK and ErrorText.
            if (!eventArgs.Result.OK)
            {
                ReportError("Request failed with error: {0}", eventArgs.Result.ErrorText);
                return;
            }

            foreach (UpdateInfo updateInfo in eventArgs.Result.LatestVersionsList)
            {
                lvRollback.List.Add(_createUpdateJob.CreateRollbackJob(updateInfo));
            }
            // Success clears both the status text and the icon.
            ReportProgress("", null, StatusIcon.None);
        }

        private void InstallClick(object a, EventArgs __)
        {
            _downloadedFilePath.IfSome ( file =>
            {
                try
                {
                    // Process exit follows immediately, so FormClosing and its ready-to-rollback
                    // prompt never run; if Install throws, the dialog stays open and shows the
                    // full exception.
                    _installMainUpdate.Install(file, false);
                    Environment.Exit(0);
                }
                catch (Exception ex)
                {
                    ReportError("Could not install rollback: " + Environment.NewLine + ex);
                }
            } );
        }

        /// <summary>
        /// Recomputed on each action-list update: during a download Rollback and Refresh are hidden
        /// and the list disabled, and Rollback needs a selected job.
        /// </summary>
        private void actionList1_Update(object sender, EventArgs e)
        {
            actRollback.Visible = IsInProgress == false;
            actRollback.Enabled = IsInProgress == false && lvRollback.SelectedObject != null;

            actVersionsRefresh.Visible = IsInProgress == false;

            lvRollback.Enabled = IsInProgress == false;
        }

        private void OnLoad ( object a, EventArgs __ )
        {
            lbMsg.Text = Resources.Localize("Current version: {0}", GetCurrentVersion());
            // Loads the list as soon as the form opens, with no click needed.
            RefreshVersions();
        }

        private static string GetCurrentVersion ()
        {
            return GetCurrentAssemblyVersion.Get();
        }

        private void OnFormClosing ( object a, FormClosingEventArgs e )
        {
            // Answering No keeps the dialog open; Yes cancels the token and lets the form close
            // while the worker stops.
            if(IsInProgress) {
                e.Cancel = MessageBox.Show (
                        Resources.Localize("Are you sure you want to interrupt rollback?"),
                        Resources.Localize("Rollback"),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Asterisk) == DialogResult.No;
                if (!e.Cancel)
                    _cancellationTokenSource.Cancel();
                return;
            }
            // A downloaded but not installed version is discarded on close, so the user confirms
            // first.
            if(IsSuccess) {
                e.Cancel = MessageBox.Show (
                        Resources.Localize("Application is ready to rollback. Are you sure you want to cancel rollback?"),
                        Resources.Localize("Rollback"),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Asterisk) == DialogResult.No;
            }
        }

        #region Windows Form Designer generated code

        private System.Windows.Forms.Button btRollBack;
        private System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Label lbMsg;
        private BRIRETO.Clients.WinForms.Dialogs.Rollbacks.RollbackJobListView lvRollback;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tsStatus;
        private FlowLayoutPanel flowLayoutPanel1;
        private Button btInstall;
        #endregion
        private BRIRETO.WinForms.ActionList.ActionList actionList1;
        private BRIRETO.WinForms.ActionList.ActionGroup RollbackGroup;
        private BRIRETO.WinForms.ActionList.Action actRollback;
        private System.ComponentModel.IContainer components;
        private Button button1;
        private BRIRETO.WinForms.ActionList.Action actVersionsRefresh;
        private BRIRETO.WinForms.ActionList.Action actInstall;

        /// <summary>
        /// Disposes the designer container, which owns the action list.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ( disposing && components != null )
            {
                components.Dispose ();
            }
            base.Dispose ( disposing );
        }

        /// <summary>
        /// Buttons are bound to actions with SetAction, so their visibility and enabled state
        /// follow the actions set in code; also wires Load and FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
        	this.components = new System.ComponentModel.Container();
        	BRIRETO.Clients.WinForms.Dialogs.Rollbacks.RollbackJobView columnView2 = new BRIRETO.Clients.WinForms.Dialogs.Rollbacks.RollbackJobView();
        	this.btRollBack = new System.Windows.Forms.Button();
        	this.btCancel = new System.Windows.Forms.Button();
        	this.lbMsg = new System.Windows.Forms.Label();
        	this.statusStrip1 = new System.Windows.Forms.StatusStrip();
        	this.tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
        	this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
        	this.btInstall = new System.Windows.Forms.Button();
        	this.button1 = new System.Windows.Forms.Button();
        	this.actionList1 = new BRIRETO.WinForms.ActionList.ActionList(this.components);
        	this.RollbackGroup = new BRIRETO.WinForms.ActionList.ActionGroup();
        	this.actRollback = new BRIRETO.WinForms.ActionList.Action();
        	this.actVersionsRefresh = new BRIRETO.WinForms.ActionList.Action();
        	this.actInstall = new BRIRETO.WinForms.ActionList.Action();
        	this.lvRollback = new BRIRETO.Clients.WinForms.Dialogs.Rollbacks.RollbackJobListView();
        	this.statusStrip1.SuspendLayout();
        	this.flowLayoutPanel1.SuspendLayout();
        	((System.ComponentModel.ISupportInitialize)(this.actionList1)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// btRollBack
        	// 
        	this.actionList1.SetAction(this.btRollBack, "actRollback");
        	this.btRollBack.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        	this.btRollBack.Location = new System.Drawing.Point(231, 3);
        	this.btRollBack.Name = "btRollBack";
        	this.btRollBack.Size = new System.Drawing.Size(75, 23);
        	this.btRollBack.TabIndex = 0;
        	this.btRollBack.Text = "Rollback";
        	this.btRollBack.UseVisualStyleBackColor = true;
        	// 
        	// btCancel
        	// 
        	this.btCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        	this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        	this.btCancel.Location = new System.Drawing.Point(312, 3);
        	this.btCancel.Name = "btCancel";
        	this.btCancel.Size = new System.Drawing.Size(75, 23);
        	this.btCancel.TabIndex = 1;
        	this.btCancel.Text = "Cancel";
        	this.btCancel.UseVisualStyleBackColor = true;
        	// 
        	// lbMsg
        	// 
        	this.lbMsg.Location = new System.Drawing.Point(12, 9);
        	this.lbMsg.Name = "lbMsg";
        	this.lbMsg.Size = new System.Drawing.Size(381, 22);
        	this.lbMsg.TabIndex = 2;
        	this.lbMsg.Text = "Message";
        	this.lbMsg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        	// 
        	// statusStrip1
        	// 
        	this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.tsStatus});
        	this.statusStrip1.Location = new System.Drawing.Point(0, 196);
        	this.statusStrip1.Name = "statusStrip1";
        	this.statusStrip1.ShowItemToolTips = true;
        	this.statusStrip1.Size = new System.Drawing.Size(400, 22);
        	this.statusStrip1.SizingGrip = false;
        	this.statusStrip1.TabIndex = 4;
        	this.statusStrip1.Text = "statusStrip1";
        	// 
        	// tsStatus
        	// 
        	this.tsStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        	this.tsStatus.Name = "tsStatus";
        	this.tsStatus.Size = new System.Drawing.Size(385, 17);
        	this.tsStatus.Spring = true;
        	this.tsStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        	// 
        	// flowLayoutPanel1
        	// 
        	this.flowLayoutPanel1.Controls.Add(this.btCancel);
        	this.flowLayoutPanel1.Controls.Add(this.btRollBack);
        	this.flowLayoutPanel1.Controls.Add(this.btInstall);
        	this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
        	this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
        	this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 165);
        	this.flowLayoutPanel1.Name = "flowLayoutPanel1";
        	this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
        	this.flowLayoutPanel1.Size = new System.Drawing.Size(400, 31);
        	this.flowLayoutPanel1.TabIndex = 5;
        	// 
        	// btInstall
        	// 
        	this.actionList1.SetAction(this.btInstall, "actInstall");
        	this.btInstall.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        	this.btInstall.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Warning;
        	this.btInstall.Location = new System.Drawing.Point(150, 3);
        	this.btInstall.Name = "btInstall";
        	this.btInstall.Size = new System.Drawing.Size(75, 23);
        	this.btInstall.TabIndex = 3;
        	this.btInstall.Text = "Install";
        	this.btInstall.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
        	this.btInstall.UseVisualStyleBackColor = true;
        	// 
        	// button1
        	// 
        	this.actionList1.SetAction(this.button1, "actVersionsRefresh");
        	this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        	this.button1.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Refresh;
        	this.button1.Location = new System.Drawing.Point(360, 9);
        	this.button1.Name = "button1";
        	this.button1.Size = new System.Drawing.Size(28, 23);
        	this.button1.TabIndex = 4;
        	this.button1.Text = " ";
        	this.button1.UseVisualStyleBackColor = true;
        	// 
        	// RollbackGroup
        	// 
        	this.RollbackGroup.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
			this.actRollback,
			this.actVersionsRefresh,
			this.actInstall});
        	this.RollbackGroup.Name = "RollbackGroup";
        	this.RollbackGroup.Text = "Rollback group";
        	// 
        	// actRollback
        	// 
        	this.actRollback.Name = "actRollback";
        	this.actRollback.Text = "Rollback";
        	this.actRollback.Click += new System.EventHandler(this.RollBackClick);
        	// 
        	// actVersionsRefresh
        	// 
        	this.actVersionsRefresh.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Refresh;
        	this.actVersionsRefresh.IntroductionDate = new System.DateTime(2017, 1, 31, 5, 31, 46, 37);
        	this.actVersionsRefresh.Name = "actVersionsRefresh";
        	this.actVersionsRefresh.Text = " ";
        	this.actVersionsRefresh.ToolTipText = "Refresh";
        	this.actVersionsRefresh.Click += new System.EventHandler(this.VersionsRefreshClick);
        	// 
        	// actInstall
        	// 
        	this.actInstall.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Warning;
        	this.actInstall.IntroductionDate = new System.DateTime(2017, 1, 31, 5, 52, 2, 142);
        	this.actInstall.Name = "actInstall";
        	this.actInstall.Text = "Install";
        	this.actInstall.Click += new System.EventHandler(this.InstallClick);
        	// 
        	// actionList1
        	// 
        	this.actionList1.ActionGroups.AddRange(new BRIRETO.WinForms.ActionList.ActionGroup[] {
			this.RollbackGroup});
        	this.actionList1.DesignAtRuntime = false;
        	this.actionList1.Images = null;
        	this.actionList1.UpdateEnabled = true;
        	this.actionList1.Update += new System.EventHandler(this.actionList1_Update);
        	// 
        	// lvRollback
        	// 
        	this.lvRollback.AllowColumnReorder = true;
        	this.lvRollback.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
        	this.lvRollback.ColumnView = columnView2;
        	this.lvRollback.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
        	this.lvRollback.FullRowSelect = true;
        	this.lvRollback.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
        	this.lvRollback.Location = new System.Drawing.Point(12, 34);
        	this.lvRollback.MultiSelect = false;
        	this.lvRollback.Name = "lvRollback";
        	this.lvRollback.OwnerDraw = true;
        	this.lvRollback.SelectedObject = null;
        	this.lvRollback.Size = new System.Drawing.Size(376, 125);
        	this.lvRollback.SortColumn = "UpdateJob";
        	this.lvRollback.SortReverse = false;
        	this.lvRollback.TabIndex = 3;
        	this.lvRollback.UseCompatibleStateImageBehavior = false;
        	this.lvRollback.View = System.Windows.Forms.View.Details;
        	this.lvRollback.VirtualMode = true;
        	// 
        	// RollBackDialog
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.ClientSize = new System.Drawing.Size(400, 218);
        	this.Controls.Add(this.flowLayoutPanel1);
        	this.Controls.Add(this.statusStrip1);
        	this.Controls.Add(this.button1);
        	this.Controls.Add(this.lvRollback);
        	this.Controls.Add(this.lbMsg);
        	this.Name = "RollBackDialog";
        	this.ShowIcon = false;
        	this.Text = "Rollback Dialog";
        	this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
        	this.Load += new System.EventHandler(this.OnLoad);
        	this.statusStrip1.ResumeLayout(false);
        	this.statusStrip1.PerformLayout();
        	this.flowLayoutPanel1.ResumeLayout(false);
        	((System.ComponentModel.ISupportInitialize)(this.actionList1)).EndInit();
        	this.ResumeLayout(false);
        	this.PerformLayout();
        }
    }
}
