/*
 * A small player window that drives market-data replay and recording through a shared
 * MarketReplayConfig, and reflects that config's state back in its controls. User actions (play,
 * pause, stop, record, speed, session, progress-bar clicks) write config properties. Config events
 * and a half-second timer refresh the buttons, status labels and progress bar. Connection events
 * suspend or resume the MarketReplayLayer while a replay is running. OnLoad subscribes to these
 * events and fills the session and speed lists, and OnClosed unsubscribes and turns replay off, so
 * both must run in pairs.
 */
namespace BRIRETO.Clients.MarketReplay.UI
{
    using BRIRETO.Api.Connection;
    using BRIRETO.Api.Utils;
    using BRIRETO.WinForms.Classes;
    using BRIRETO.WinForms.Dialogs.Messages;

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class PlayerControlForm : Form
    {
        private readonly MarketReplayConfig _config;
        private readonly MarketReplayLayer _layer;

        /// <summary>
        /// Speed multipliers in the order they are added to cmbSpeed, so a combo index maps
        /// directly to an entry here.
        /// </summary>
        private readonly double[] _speed =
        {
            0.1,
            0.2,
            0.25,
            1.0d / 3.0d,
            0.5,
            1,
            1.25,
            1.5,
            2,3,4,5,10,15,20,25,50,75,100
        };

        /// <summary>
        /// Last mouse X over the progress bar, in pixels; the click handler reuses it, so a click
        /// seeks to wherever the mouse last moved.
        /// </summary>
        private int _progressTooltipX;

        /// <summary>
        /// Created lazily by UpdateTooltip and disposed on mouse leave; null means no tooltip is
        /// showing.
        /// </summary>
        private ToolTip _progressTooltip;
        /// <summary>
        /// True only while the user has started playback from this form; the connection handlers
        /// use it to decide whether to suspend or resume the layer.
        /// </summary>
        private bool _replaying;
        /// <summary>
        /// Set while FillSessions restores the previous selection, so
        /// cmbSession_SelectedIndexChanged ignores the selection changes this causes.
        /// </summary>
        private bool _sessionChanging;

        private IContainer components;
        private ToolStrip toolStrip1;
        private ToolStripButton tsbPlay;
        private ToolStripButton tsbPause;
        private ToolStripButton tsbStop;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel toolStripLabel1;
        private ToolStripComboBox cmbSession;
        private ToolStripButton tsbRecord;
        private ToolStripButton tsbConfig;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripComboBox cmbSpeed;
        private ToolStripSeparator toolStripSeparator3;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel toolStripStatusLabelPlaying;
        private ToolStripStatusLabel tsslPlay;
        private ToolStripStatusLabel toolStripStatusLabel3;
        private ToolStripStatusLabel tsslRecord;
        private Timer timer;
        private ToolStripProgressBar tsslProgressBar;

        public PlayerControlForm(Form ownerForm, MarketReplayConfig config, MarketReplayLayer layer)
        {
            this.InitializeComponent();
            this._config = config;
            this._layer = layer;

            // A saved position is reused only for an independent window and only if its top-left
            // point lies on a connected screen; otherwise the form opens 32 pixels right of and
            // below its owner.
            if (config.Independent && Screen.AllScreens.Any(screen => screen.Bounds.Contains(config.Left, config.Top)))
            {
                this.Location = new Point(config.Left, config.Top);
            }
            else
            {
                this.Location = new Point(ownerForm.Location.X + 32, ownerForm.Location.Y + 32);
            }

            this.tsslProgressBar.Visible = false;
            this.Icon = UIGlobal.MainForm.Icon;
        }

        private BRIRETO.Api.ITalriTia Client
        {
            get { return Global.Client; }
        }

        private IConnectionApi Connection
        {
            get { return this.Client.Connection; }
        }

        /// <summary>
        /// Null when nothing is selected, because of the 'as' cast.
        /// </summary>
        private SessionDescription Session
        {
            get { return this.cmbSession.SelectedItem as SessionDescription; }
        }

        private void tsslProgressBar_Click(object sender, EventArgs e)
        {
            if (this.Session == null)
            {
                return;
            }

            // Maps the mouse X to a fraction of the session: for example, with a 200-pixel bar, X
            // = 50 and a 2-hour session, the target is 30 minutes after the session start.
            var percent = (double)this._progressTooltipX / this.tsslProgressBar.Width;
            var pos = this.Session.Timestamp.ToUniversalTime() + TimeSpan.FromSeconds(this.Session.Range.TotalSeconds * percent);
            // Only forward targets are stored; a click at or behind the current replay position
            // does nothing.
            if (pos > this._config.Position)
            {
                this._config.SpeedUpTarget = pos;
            }
        }

        private void tsslProgressBar_MouseLeave(object sender, EventArgs e)
        {
            if (this._progressTooltip != null)
            {
                this._progressTooltip.Dispose();
                this._progressTooltip = null;
            }
        }

        private void tsslProgressBar_MouseMove(object sender, MouseEventArgs e)
        {
            // Skips repeated events at the same X and does nothing without a selected session,
            // since the time calculation needs one.
            if (e.X == this._progressTooltipX || this.Session == null)
            {
                return;
            }

            this._progressTooltipX = e.X;
            this.UpdateTooltip();
        }

        private void UpdateTooltip()
        {
            var percent = (double)this._progressTooltipX / this.tsslProgressBar.Width;
            var time = this.Session.Timestamp + TimeSpan.FromSeconds(this.Session.Range.TotalSeconds * percent);
            // Points at or before the current position cannot be a speed-up target, so any tooltip
            // is removed instead.
            if (time.ToUniversalTime() <= this._config.Position)
            {
                if (this._progressTooltip != null)
                {
                    this.tsslProgressBar_MouseLeave(null, null);
                }

                return;
            }

            if (this._progressTooltip == null)
            {
                this._progressTooltip = new ToolTip();
            }

            // The text shows the session's own timestamp plus the offset, while the comparison
            // above uses UTC.
            this._progressTooltip.Show(
                "Click to speed up to: " + time.ToString("hh:mm:ss tt"),
                this.statusStrip,
                124 + this._progressTooltipX,
                this.statusStrip.Top);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The designer loads the form without a config or connection, so no subscriptions or
            // lists are set up there.
            if (this.DesignMode)
            {
                return;
            }

            this._config.EnabledChanged += this.Config_EnabledChanged;
            this._config.SpeedChanged += this.Config_SpeedChanged;
            this._config.SessionRemoved += this.Config_SessionRemoved;
            this._config.RecordingEnabledChanged += this.Config_RecordingEnabledChanged;

            // set speed combo box items
            foreach (var speed in this._speed)
            {
                // Multipliers below one are shown as fractions: 0.25 becomes " x 1/4" and 0.1
                // becomes " x 1/10", while 1.5 stays " x 1.5".
                var s = speed > 0.99 ? speed.ToString() : "1/" + (1d / speed);
                this.cmbSpeed.Items.Add(" x " + s);
            }

            PriceStorage.Cleanup(this._config);
            this.FillSessions();
            this.RefreshControls();
            // Selects the combo entry matching the stored multiplier, since the list was empty
            // until now.
            this.Config_SpeedChanged();

            this.Connection.Aggregate.Disconnected += this.TalriTia_OnDisconnected;
            this.Connection.Aggregate.LoginCompleted += this.TalriTia_OnLoginCompleted;
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            // _config is assigned only after InitializeComponent returns, so location changes
            // raised during construction are not stored.
            if (this._config != null)
            {
                // The Left and Top of a minimized window do not reflect its normal position, so
                // the restore bounds are saved instead.
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this._config.Left = this.RestoreBounds.Left;
                    this._config.Top = this.RestoreBounds.Top;
                }
                else
                {
                    this._config.Left = this.Left;
                    this._config.Top = this.Top;
                }
            }

            base.OnLocationChanged(e);
        }

        private void TalriTia_OnLoginCompleted(BRIRETO.Api.ITalriTia _, LoginCompleteEventArgs __)
        {
            this.RefreshControls();
            this.FillSessions();

            if (this._replaying)
            {
                this._layer.ResumeReplaying();
            }
        }

        private void TalriTia_OnDisconnected(BRIRETO.Api.ITalriTia _, DisconnectedEventArgs __)
        {
            this.RefreshControls();

            if (this._replaying)
            {
                this._layer.SuspendReplaying();
            }
        }

        /// <summary>
        /// Sets the session list to sessions longer than MinimumRecordingMinutes, sorted oldest
        /// first. It reselects the one whose Folder matches PlaySession and otherwise falls back to
        /// the first entry. It clears PlaySession when the list is empty. Changing the selection
        /// raises cmbSession_SelectedIndexChanged. It also reapplies the window style for
        /// independent or tool-window mode.
        /// </summary>
        private void FillSessions()
        {
            var items = new List<SessionDescription>();
            SessionDescription selected = null;

            foreach (var se in this._config.Sessions)
            {
                if (se.Range.TotalMinutes <= this._config.MinimumRecordingMinutes)
                {
                    continue;
                }

                items.Add(se);

                if (se.Folder == this._config.PlaySession)
                {
                    selected = se;
                }
            }

            items.Sort((x, y) => x.Timestamp.CompareTo(y.Timestamp));

            this.cmbSession.Items.Clear();
            this.cmbSession.Items.AddRange(items.ToArray());
            this.cmbSession.SelectedItem = selected;

            if (this.cmbSession.SelectedIndex == -1)
            {
                if (this.cmbSession.Items.Count > 0)
                {
                    this.cmbSession.SelectedIndex = 0;
                }
                else
                {
                    this._config.PlaySession = string.Empty;
                }
            }

            this.TopMost = !this._config.Independent;
            this.FormBorderStyle = this._config.Independent ? FormBorderStyle.FixedDialog : FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = this._config.Independent;
        }

        /// <summary>
        /// Returns the session with the newest timestamp from all sessions, including those
        /// FillSessions filters out; ties keep the first one found, and an empty list gives null.
        /// </summary>
        private SessionDescription GetLatestSession()
        {
            var timestamp = DateTime.MinValue;
            SessionDescription session = null;
            foreach (var sessionDescription in this._config.Sessions)
            {
                if (timestamp < sessionDescription.Timestamp)
                {
                    timestamp = sessionDescription.Timestamp;
                    session = sessionDescription;
                }
            }

            return session;
        }

        private void Config_SessionRemoved(SessionDescription sessionDescription)
        {
            this.cmbSession.Items.Remove(sessionDescription);
            this.RefreshControls();
        }

        protected override void OnClosed(EventArgs e)
        {
            this._replaying = false;

            this._config.EnabledChanged -= this.Config_EnabledChanged;
            this._config.RecordingEnabledChanged -= this.Config_RecordingEnabledChanged;
            this._config.SpeedChanged -= this.Config_SpeedChanged;
            this._config.SessionRemoved -= this.Config_SessionRemoved;
            
            // Turning Enabled off ends any replay when the window closes.
            this._config.Enabled = false;

            this.Connection.Aggregate.Disconnected -= this.TalriTia_OnDisconnected;
            this.Connection.Aggregate.LoginCompleted -= this.TalriTia_OnLoginCompleted;

            base.OnClosed(e);
        }

        /// <summary>
        /// Play needs a connection, a selected session and a replay that is either off or paused.
        /// Pause and Stop need a running replay. Session and Record choices are locked while a
        /// replay runs, except that the session can change once the replay has completed.
        /// </summary>
        private void RefreshControls()
        {
            this.cmbSession.Enabled = !this._config.Enabled || this._config.Completed;

            var connected = this.Connection.Aggregate.IsConnected;
            this.tsbPlay.Enabled = connected && (!this._config.Enabled || this._config.Paused) && !string.IsNullOrEmpty(this._config.PlaySession) && this.Session != null;
            this.tsbPause.Enabled = connected && this._config.Enabled && !this._config.Paused;
            this.tsbStop.Enabled = connected && this._config.Enabled;
            this.tsbRecord.Enabled = !this._config.Enabled;
            this.tsbRecord.Checked = this._config.RecordingEnabled;
        }

        private void Config_SpeedChanged()
        {
            this.RefreshControls();

            // Floating-point multipliers are matched with a small tolerance; if none matches, the
            // combo keeps its current selection.
            for (var i = 0; i < this._speed.Length; i++)
            {
                if (Math.Abs(this._config.SpeedMultiplier - this._speed[i]) < 0.00000001)
                {
                    this.cmbSpeed.SelectedIndex = i;
                    return;
                }
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this.Activate();
        }

        private void Config_EnabledChanged()
        {
            this.RefreshControls();
        }

        private void tsbPlay_Click(object sender, EventArgs e)
        {
            if (this.Session == null)
            {
                return;
            }

            // A zero-length session has nothing to replay. A completed replay is restarted only
            // after the user confirms, and recording is switched off before replay is enabled.
            if (this.Session.Range.TotalSeconds > 0)
            {
                if (this._config.Completed && !MessageDialog.ConfirmLocalized(this.FindForm(), "Do you want to replay current session?", null))
                {
                    return;
                }

                this._config.RecordingEnabled = false;
                this._config.Paused = false;
                this._config.Enabled = true;
                this._replaying = this._config.Enabled;
            }
            else
            {
                MessageDialog.AlertLocalized(this.FindForm(), "Selected session has no recorded data.");
            }
        }

        private void tsbPause_Click(object sender, EventArgs e)
        {
            this._config.Paused = true;
        }

        private void tsbStop_Click(object sender, EventArgs e)
        {
            this.PerformStop();
        }

        /// <summary>
        /// Clears Completed before disabling, so a later Play does not ask again. Refilling is
        /// skipped when called from the session-change handler, which would otherwise re-enter
        /// itself.
        /// </summary>
        private void PerformStop(bool refillSessions = true)
        {
            this._config.Completed = false;
            this._replaying = false;
            this._config.Enabled = false;

            if (refillSessions)
            {
                this.FillSessions();
            }
        }

        private void tsbRecord_Click(object sender, EventArgs e)
        {
            this._replaying = false;
            // CheckOnClick has already toggled Checked, so it holds the new recording state.
            this._config.RecordingEnabled = this.tsbRecord.Checked;

            // When recording stops, the newest session is offered for renaming and the list is
            // rebuilt to include it.
            if (!this._config.RecordingEnabled)
            {
                this.PromptRename(this.GetLatestSession());
                this.FillSessions();
            }
        }

        private void Config_RecordingEnabledChanged()
        {
            this.RefreshControls();
            this.FillSessions();
        }

        private void PromptRename(SessionDescription sessionDescription)
        {
            if (sessionDescription == null)
            {
                return;
            }

            var originalName = sessionDescription.Timestamp.ToString();
            var newName = PromptBox.Prompt("Session name", "Enter the session name", originalName);

            // An empty answer or the unchanged timestamp text leaves the session's name as it was.
            if (!string.IsNullOrEmpty(newName) && newName != originalName)
            {
                sessionDescription.SetCustomName(newName);
            }
        }

        private void cmbSpeed_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._config.SpeedMultiplier = this._speed[this.cmbSpeed.SelectedIndex];
        }

        private void cmbSession_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this._sessionChanging)
            {
                return;
            }

            var session = (SessionDescription)this.cmbSession.SelectedItem;
            // A session change after a completed replay needs confirmation. If the user declines,
            // refilling restores the old selection from PlaySession. If the user accepts, the
            // replay is stopped first.
            var differentSelected = this._config.PlaySession != session.Folder;

            if (this._config.Completed && differentSelected)
            {
                if (!MessageDialog.ConfirmLocalized(this.FindForm(), "Do you want to change session?\r\nThe current session will be stopped.", null))
                {
                    this._sessionChanging = true;
                    this.FillSessions();
                    this._sessionChanging = false;
                    return;
                }
                else
                {
                    this.PerformStop(false);
                }
            }

            this._config.PlaySession = session.Folder;
            this._config.IsSessionValid = true;

            this.RefreshControls();

            // The bar's range is the session's start and end in GetRelative units, and the value
            // starts at the beginning of the session.
            this.tsslProgressBar.Minimum = GetRelative(session.Timestamp.ToUniversalTime());
            this.tsslProgressBar.Maximum = GetRelative(session.Timestamp.ToUniversalTime() + session.Range);
            this.tsslProgressBar.Value = this.tsslProgressBar.Minimum;
        }

        /// <summary>
        /// Converts ticks to half-second counts (5,000,000 ticks of 100 ns each), keeps the low 32
        /// bits through the uint cast, then halves the count. The result is whole seconds in
        /// 0..int.MaxValue, for example Ticks = 50,000,000 gives 10 and then 5.
        /// </summary>
        public static int GetRelative(DateTime dt)
        {
            return (int)((uint)(dt.Ticks / 5000000L) >> 1);
        }

        private void tsbConfig_Click(object sender, EventArgs e)
        {
            // Sessions are refilled only when the configuration dialog is accepted.
            using (var cfgForm = new ConfigurationForm(this._config))
            {
                if (cfgForm.ShowDialog() == DialogResult.OK)
                {
                    this.FillSessions();
                }
            }
        }

        /// <summary>
        /// Runs every 500 ms. Once the replay position passes the session end, the replay is marked
        /// completed and paused. The status labels show the replay clock and the elapsed recording
        /// time, and the progress value is clamped into the bar's range.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (this.Connection.Aggregate.IsConnected)
            {
                if (this._config.Enabled)
                {
                    if (this.Session != null && this.Session.Timestamp.ToUniversalTime() + this.Session.Range < this._config.Position)
                    {
                        this._config.Completed = true;
                        this.tsslPlay.Text = "Completed";
                        if (!this._config.Paused)
                        {
                            this._config.Paused = true;
                        }
                    }
                    else
                    {
                        this.tsslPlay.Text = this._config.Position.ToLocalTime().ToString("hh:mm:ss tt");
                    }
                }
                else
                {
                    this.tsslPlay.Text = string.Empty;
                }

                if (this._config.RecordingEnabled && this._config.StartRecording != DateTime.MinValue)
                {
                    this.tsslRecord.Text = SessionDescription.TimespanFormat(DateTime.Now - this._config.StartRecording);
                }
                else
                {
                    this.tsslRecord.Text = string.Empty;
                }

                var relative = GetRelative(this._config.Position);
                this.tsslProgressBar.Visible = this._config.Enabled;

                // The bar is hidden and left unchanged while no replay is enabled.
                if (!this.tsslProgressBar.Visible)
                {
                    return;
                }

                this.tsslProgressBar.Value = Math.Min(this.tsslProgressBar.Maximum, Math.Max(this.tsslProgressBar.Minimum, relative));
            }
            else
            {
                this.tsslRecord.Text = string.Empty;
                this.tsslPlay.Text = string.Empty;
            }
        }

        private void toolStrip1_MouseMove(object sender, MouseEventArgs e)
        {
            // Hovering over the form or its tool strip activates it, so the first click reaches a
            // button rather than being used to focus the window.
            this.Activate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the tool strip holds the playback, speed, session, record and config
        /// items, and the status strip holds the clock, progress bar and recording labels. The
        /// timer starts enabled, so ticks begin as soon as the form is created.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new ComponentResourceManager(typeof(PlayerControlForm));
            this.toolStrip1 = new ToolStrip();
            this.tsbPlay = new ToolStripButton();
            this.tsbPause = new ToolStripButton();
            this.tsbStop = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.cmbSpeed = new ToolStripComboBox();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripLabel1 = new ToolStripLabel();
            this.cmbSession = new ToolStripComboBox();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.tsbRecord = new ToolStripButton();
            this.tsbConfig = new ToolStripButton();
            this.statusStrip = new StatusStrip();
            this.toolStripStatusLabelPlaying = new ToolStripStatusLabel();
            this.tsslPlay = new ToolStripStatusLabel();
            this.tsslProgressBar = new ToolStripProgressBar();
            this.toolStripStatusLabel3 = new ToolStripStatusLabel();
            this.tsslRecord = new ToolStripStatusLabel();
            this.timer = new Timer(this.components);
            this.toolStrip1.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // toolStrip1
            //
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[]
            {
                this.tsbPlay,
                this.tsbPause,
                this.tsbStop,
                this.toolStripSeparator3,
                this.cmbSpeed,
                this.toolStripSeparator1,
                this.toolStripLabel1,
                this.cmbSession,
                this.toolStripSeparator2,
                this.tsbRecord,
                this.tsbConfig
            });
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.MouseMove += this.toolStrip1_MouseMove;
            //
            // tsbPlay
            //
            this.tsbPlay.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbPlay, "tsbPlay");
            this.tsbPlay.Name = "tsbPlay";
            this.tsbPlay.Click += this.tsbPlay_Click;
            //
            // tsbPause
            //
            this.tsbPause.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbPause, "tsbPause");
            this.tsbPause.Name = "tsbPause";
            this.tsbPause.Click += this.tsbPause_Click;
            //
            // tsbStop
            //
            this.tsbStop.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbStop, "tsbStop");
            this.tsbStop.Name = "tsbStop";
            this.tsbStop.Click += this.tsbStop_Click;
            //
            // toolStripSeparator3
            //
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            //
            // cmbSpeed
            //
            resources.ApplyResources(this.cmbSpeed, "cmbSpeed");
            this.cmbSpeed.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSpeed.Name = "cmbSpeed";
            this.cmbSpeed.SelectedIndexChanged += this.cmbSpeed_SelectedIndexChanged;
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            //
            // toolStripLabel1
            //
            this.toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            //
            // cmbSession
            //
            this.cmbSession.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbSession.DropDownWidth = 200;
            this.cmbSession.Name = "cmbSession";
            resources.ApplyResources(this.cmbSession, "cmbSession");
            this.cmbSession.SelectedIndexChanged += this.cmbSession_SelectedIndexChanged;
            //
            // toolStripSeparator2
            //
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            //
            // tsbRecord
            //
            this.tsbRecord.CheckOnClick = true;
            this.tsbRecord.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbRecord, "tsbRecord");
            this.tsbRecord.Name = "tsbRecord";
            this.tsbRecord.Click += this.tsbRecord_Click;
            //
            // tsbConfig
            //
            this.tsbConfig.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbConfig, "tsbConfig");
            this.tsbConfig.Name = "tsbConfig";
            this.tsbConfig.Click += this.tsbConfig_Click;
            //
            // statusStrip
            //
            this.statusStrip.Items.AddRange(new ToolStripItem[]
            {
                this.toolStripStatusLabelPlaying,
                this.tsslPlay,
                this.tsslProgressBar,
                this.toolStripStatusLabel3,
                this.tsslRecord
            });
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.SizingGrip = false;
            //
            // toolStripStatusLabelPlaying
            //
            this.toolStripStatusLabelPlaying.Name = "toolStripStatusLabelPlaying";
            resources.ApplyResources(this.toolStripStatusLabelPlaying, "toolStripStatusLabelPlaying");
            //
            // tsslPlay
            //
            resources.ApplyResources(this.tsslPlay, "tsslPlay");
            this.tsslPlay.BorderSides = ToolStripStatusLabelBorderSides.All;
            this.tsslPlay.BorderStyle = Border3DStyle.SunkenInner;
            this.tsslPlay.Name = "tsslPlay";
            //
            // tsslProgressBar
            //
            this.tsslProgressBar.Name = "tsslProgressBar";
            resources.ApplyResources(this.tsslProgressBar, "tsslProgressBar");
            this.tsslProgressBar.Click += this.tsslProgressBar_Click;
            this.tsslProgressBar.MouseLeave += this.tsslProgressBar_MouseLeave;
            this.tsslProgressBar.MouseMove += this.tsslProgressBar_MouseMove;
            //
            // toolStripStatusLabel3
            //
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            resources.ApplyResources(this.toolStripStatusLabel3, "toolStripStatusLabel3");
            this.toolStripStatusLabel3.Spring = true;
            //
            // tsslRecord
            //
            resources.ApplyResources(this.tsslRecord, "tsslRecord");
            this.tsslRecord.BorderSides = ToolStripStatusLabelBorderSides.All;
            this.tsslRecord.BorderStyle = Border3DStyle.SunkenInner;
            this.tsslRecord.Name = "tsslRecord";
            //
            // timer
            //
            this.timer.Enabled = true;
            this.timer.Interval = 500;
            this.timer.Tick += this.timer_Tick;
            //
            // PlayerControlForm
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "PlayerControlForm";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
