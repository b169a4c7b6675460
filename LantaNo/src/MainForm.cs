/*
 * Runs a Windows Forms window that lives mostly in the notification area, takes newline-separated
 * key=value commands from QueueSoftware, dispatches them to a feed collection by their type=
 * value, and sends strings from QueueFeed out through a UDP client. The constructor builds the
 * grid rows, the two queues and the sender, log and listener objects in that order, then starts
 * MainTimer. Each tick drains the feed queue, processes the software queue, lets the feed
 * collection run its timed work and, on every thirteenth tick, refreshes the status grid. The
 * queues, log and feed collection are static, so they are shared across all instances of the form.
 * Closing asks twice for confirmation unless a SHUTDOWN command cleared _prompt, then sets
 * _exiting so queue and timer work stop before settings are saved and connections are dropped.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using GarvaNor;
using LantaNo.Vendors;
using LantaNo.Vendors.Schwab;
using LantaNo.Vendors.Trumpia;
using LantaNo.Vendors.TransAct;

namespace LantaNo
{
    public partial class MainForm : Form
    {

        // Private Members ////////////////////////////////////////////////////////
        private Boolean _prompt = true;

        /// <summary>
        /// Holds whatever SetAccessToken last stored; starts empty.
        /// </summary>
        private static string _accessToken = "";

        /// <summary>
        /// Set to true by CreateDefaultClientEntry for two of its client-name prefixes. No shown
        /// code sets it back to false, so once set it stays set. DisplayFeeds reads it to choose a
        /// vendor label.
        /// </summary>
        private bool _ensign = false;
        /// <summary>
        /// Set at the start of an accepted close. The tick handler, ProcessFeedQueue and
        /// ProcessSoftwareQueue check it so they stop doing work once shutdown has begun.
        /// </summary>
        private bool _exiting = false;

        /// <summary>
        /// Counts timer ticks between grid refreshes in ProcessTimer.
        /// </summary>
        private int _displayStep = 0;
        /// <summary>
        /// Created once in the constructor by InitializeFeedCollection and used by the timer and
        /// command dispatch. DisconnectFeeds checks it for null.
        /// </summary>
        private static SSFeedCollection _feedCollection = null;

        // Properties /////////////////////////////////////////////////////////////
        public static SSLogForm Log { get; private set; } = null;
        /// <summary>
        /// UDP client passed to the log form. InitLog registers a loopback destination on port 4444
        /// for it.
        /// </summary>
        public static SSUdpClient LogSender { get; private set; } = null;
        public static SSUdpClient _usdSender { get; private set; } = null;
        /// <summary>
        /// Outgoing UDP client. ProcessFeedQueue sends every queued feed string through it, and
        /// CreateDefaultClientEntry registers the loopback destinations it sends to.
        /// </summary>
        private static SSUdpClient _udpSender { get; set; } = null;
        /// <summary>
        /// Receives the software queue and the log when it is built, and can be shown from the Show
        /// menu.
        /// </summary>
        private static SSUdpListener _udpListener { get; set; } = null;
        /// <summary>
        /// Strings waiting to go out through _udpSender. ProcessFeedQueue drains it on every tick.
        /// </summary>
        public static SSQueue QueueFeed { get; private set; } = null;
        /// <summary>
        /// Incoming commands, each one newline-separated key=value lines. The test and polygon menu
        /// items enqueue here, and ProcessSoftwareQueue dequeues from here.
        /// </summary>
        public static SSQueue QueueSoftware { get; private set; } = null;


        /// <summary>
        /// Sends Trace output into the log form's text box once the constructor has registered it.
        /// </summary>
        private TraceListener traceListener = null;

        /// <summary>
        /// Number format with '-', ',' and '.' symbols, filled in by InitRegionSettings.
        /// </summary>
        public static System.Globalization.NumberFormatInfo us_format = new System.Globalization.NumberFormatInfo();

        // Constructor ////////////////////////////////////////////////////////////
        public MainForm()
        {
            // Any exception thrown during startup is logged and the form still opens.
            try
            {
                // Creates the designer controls, including the grid columns that
                // InitializeDataGridView fills.
                InitializeComponent();
                
                // Adds one row per SSEnums.Fields name before anything writes to those rows by
                // index.
                InitializeDataGridView();

                // Both queues must exist before InitForms, because InitListener hands
                // QueueSoftware to the listener.
                QueueFeed = new SSQueue("Feed");
                QueueSoftware = new SSQueue("Software");

                // Creates the log in this call, and LoadIni and the trace listener below both use
                // it.
                InitForms();
                InitRegionSettings();
                
                LoadIni();

                InitializeFeedCollection();

                // A Windows Forms timer only ticks through the message loop, so the first tick
                // runs after the constructor returns. The designer sets no Interval, so the
                // default of 100 ms applies.
                MainTimer.Enabled = true;

                // Starting minimized sends the window to the tray, because SSMainForm_Resize hides
                // a minimized form and the designer sets ShowInTaskbar to false. With a debugger
                // attached, the window starts visible instead.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    WindowState = FormWindowState.Normal;
                }
                else
                {
                    WindowState = FormWindowState.Minimized;
                }


                // From here on, every Trace message appears in the log form's text box, and
                // AutoFlush writes each one right away.
                traceListener = new SSTraceListener(Log.LogTexBox);
                Trace.Listeners.Add(traceListener);
                Trace.AutoFlush = true;

                // The test menu items only appear and work while a debugger is attached.
                mnuTest.Visible = Debugger.IsAttached;
                mnuTest.Enabled = Debugger.IsAttached;

                bearerToolStripMenuItem.Visible = Debugger.IsAttached;
                bearerToolStripMenuItem.Enabled = Debugger.IsAttached;

                symbolToolStripMenuItem.Visible = Debugger.IsAttached;
                symbolToolStripMenuItem.Enabled = Debugger.IsAttached;

                chartToolStripMenuItem.Visible = Debugger.IsAttached;
                chartToolStripMenuItem.Enabled = Debugger.IsAttached;

                cannonToolStripMenuItem.Visible = Debugger.IsAttached;
                cannonToolStripMenuItem.Enabled = Debugger.IsAttached;

                // Works out a local time from a fixed time in another zone. See DebugTime.
                DebugTime();
            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Overrides the designer's 796x404 client size once the form loads.
                Size = new Size(880, 480);
            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }

        }

        private void MainForm_Shown(object sender, EventArgs e)
        {
            try
            {
                // Fills the Path, Version and Now rows. These writes go through UpdateRowValue,
                // which calls Invoke, so they run after the window handle exists.
                DisplayPath();
                DisplayVersion();
                DisplayCurrentTime();


            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }

        }

        public static void InitRegionSettings()
        {
            // Sets the whole application's culture to en-US, so default parsing and formatting use
            // '.' for decimals. ProcessSoftwareQueue also calls this again before each HISTORY
            // command.
            System.Windows.Forms.Application.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");
            us_format.NegativeSign = "-";
            us_format.NumberGroupSeparator = ",";
            us_format.NumberDecimalSeparator = ".";
        }

        private void DebugTime()
        {
            // Splits a fixed "hh:mm:ss" remote clock time into three numbers.
            var RemoteExecuteTime = ("15:01:02");
            string[] RemoteTime = RemoteExecuteTime.Split(':');

            int hour = SSLibrary.StrToInt(RemoteTime[0], -1);
            int minute = SSLibrary.StrToInt(RemoteTime[1], -1);
            int second = SSLibrary.StrToInt(RemoteTime[2], -1);

            var remoteTimeZone = SSLibrary.FindTimeZone("Eastern Standard Time");
            var timeZoneLocal = TimeZoneInfo.Local;

            // BaseUtcOffset leaves out daylight saving, so remoteDiff is the difference between
            // the two zones' standard offsets, in seconds.
            var remoteOffset = remoteTimeZone.BaseUtcOffset;
            var offsetLocal = timeZoneLocal.BaseUtcOffset;
            var remoteDiff = remoteOffset.TotalSeconds - offsetLocal.TotalSeconds;

            var currTime = DateTime.Now;
            // Example: a local base offset of -6 h and a remote one of -5 h give remoteDiff =
            // 3600. remoteClock is then now plus one hour, and 15:01:02 on that remote date minus
            // 3600 s gives a local time of 14:01:02.
            var remoteClock = currTime.AddSeconds(remoteDiff);

            var remoteExecute = new DateTime(remoteClock.Year, remoteClock.Month, remoteClock.Day, hour, minute, second);
            var localExecuteTime = remoteExecute.AddSeconds(-1 * remoteDiff);
        }

  
        private void InitializeFeedCollection()
        {
            // The feed collection is static and is replaced each time the form is constructed.
            _feedCollection = new SSFeedCollection();
        }




        // MainForm_FormClosing /////////////////////////////////////////////////////////////
        private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Starts as Yes, so when _prompt is false (after a SHUTDOWN command) no dialog appears
            // and the form closes.
            DialogResult result = System.Windows.Forms.DialogResult.Yes;

            if (_prompt)
            {
                result = System.Windows.Forms.MessageBox.Show("Exit " + this.Text + "?", "Confirm", MessageBoxButtons.YesNo);
            }

            if (_prompt && result == System.Windows.Forms.DialogResult.Yes)
            {
                // The second dialog only appears after a Yes to the first. Either No or Cancel
                // keeps the form open.
                result = System.Windows.Forms.MessageBox.Show("This will stop your charting software data feed. Are you sure you want to exit?", "Confirm", MessageBoxButtons.YesNoCancel);
            }

            if (result == System.Windows.Forms.DialogResult.No || result == System.Windows.Forms.DialogResult.Cancel)
            {
                e.Cancel = true;
            }
            else
            {
                e.Cancel = false;
                
                try
                {
                    try
                    {
                        // Set first so any timer tick or queued command still pending does no
                        // further work during shutdown.
                        _exiting = true;

                        SaveIni();

                        ShutDownTimer();
                    }
                    finally
                    {
                        // Runs in finally, so feeds and UDP endpoints are disconnected even if
                        // saving the ini file or stopping the timer throws.
                        DisconnectFeeds();

                        DisconnectUdpSender();
                        DisconnectUdpListener();
                    }
                }
                catch (Exception ex)
                {
                    // Uses the null-conditional call, because Log may not exist if startup failed.
                    Log?.Exception(MethodBase.GetCurrentMethod(), ex);
                }
            }
        }

        // exitToolStripMenuItem_Click //////////////////////////////////////////////////////
        private void exitToolStripMenuItem_Click(System.Object sender, System.EventArgs e)
        {
            // Close goes through MainForm_FormClosing, so the confirmation dialogs still apply.
            Close();
        }

        private void LoadIni()
        {
            // SSLibrary.GetFilename builds the path to Main.ini from the IniFiles folder name.
            // SaveIni uses the same arguments.
            string filename = SSLibrary.GetFilename("IniFiles", "Main.ini");
            SSIniFile ini = new SSIniFile(filename);
            Log.Info(MethodBase.GetCurrentMethod(), filename);

            // Creates the file on first run by saving the freshly constructed ini object.
            if (!File.Exists(filename))
            {
                ini.SaveFile();
            }
        }

        private void SaveIni()
        {
            string filename = SSLibrary.GetFilename("IniFiles", "Main.ini");
            SSIniFile ini = new SSIniFile(filename);

            ini.SaveFile();
        }

        private void InitializeDataGridView()
        {
            // Enum.GetNames returns the names in order of value. Row positions therefore match the
            // integer values that UpdateRowValue(SSEnums.Fields, ...) uses, as long as those
            // values run 0, 1, 2 and so on.
            string[] names = Enum.GetNames(typeof(SSEnums.Fields));
            foreach (string n in names)
            {
                AddRow(n);
            }

            // Without this the grid shows an extra empty new-row line, and that line would count
            // in Rows.Count for the resizing logic.
            grdSettings.AllowUserToAddRows = false;
        }

        private void AddRow(string AName)
        {
            DataGridViewRow row = new DataGridViewRow();
            // CreateCells gives the row one cell per grid column. Cell 0 is the read-only Name
            // column.
            row.CreateCells(grdSettings);
            row.Cells[0].Value = AName;

            grdSettings.Rows.Add(row);
        }

        private void InitLog()
        {
            try
            {
                // The log form needs a sender when it is built, so this client is configured and
                // initialized first.
                LogSender = new SSUdpClient();
                LogSender.AddResave("127.0.0.1", "4444", "LantaNo");
                LogSender.Initialize();

                Log = new SSLogForm("LantaNo", LogSender);
                Log.Owner = this;


                 // If anything here throws, the empty catch below hides it, and Log can stay null.
                 Log.Info(MethodBase.GetCurrentMethod(), "Ready");
            }
            catch
            {
            }
        }

        private void InitSender()
        {
            try
            {
                // Starts with no destinations. CreateDefaultClientEntry adds them later, when
                // CONNECT and HANDSHAKE commands arrive.
                _udpSender = new SSUdpClient();
                _udpSender.Owner = this;
                _udpSender.Initialize();
            }
            catch
            {
            }
        }
        private void InitListener()
        {
            try
            {
                // Gets the same QueueSoftware that the timer drains, and must be created after
                // InitLog so that Log is not null.
                _udpListener = new SSUdpListener(QueueSoftware, Log);
                _udpListener.Owner = this;
            }
            catch
            {
            }
        }

        private void InitForms()
        {
            // Order matters: the sender and log must exist before the listener, which receives
            // Log.
            InitSender();
            InitLog();
            InitListener();
        }

        private void mnuUdpSender_Click(object sender, EventArgs e)
        {
            // Shows the sender window only if InitSender managed to create it.
            if (_udpSender == null)
            {

            }
            else _udpSender.Show();
        }

        private void mnuUdpListener_Click(object sender, EventArgs e)
        {
            if (_udpListener == null)
            {

            }
            else _udpListener.Show();
        }
        private void DisplayPath()
        {
            UpdateRowValue(SSEnums.Fields.Path, Application.ExecutablePath);

        }

        private void DisplayVersion()
        {
            FileInfo fileInfo = new FileInfo(Application.ExecutablePath);
            // The Version row shows the executable file's last write time in the long "F"
            // date-time format, not an assembly version number.
            UpdateRowValue(SSEnums.Fields.Version, fileInfo.LastWriteTime.ToString("F"));

        }

        private void DisplayCurrentTime()
        {
            UpdateRowValue(SSEnums.Fields.Now, DateTime.Now.ToString("F"));
        }

        /// <summary>
        /// Used by DisplayFeeds for vendor rows below the fixed field rows. It writes both the name
        /// and the status cells.
        /// </summary>
        private void UpdateRowValue(int ARowIndex, string AName, string AValue)
        {
            try
            {

                if (ARowIndex > grdSettings.RowCount) return;

                DataGridViewRow row = grdSettings.Rows[ARowIndex];

                // Invoke runs the cell update on the grid's UI thread, which lets this method be
                // called from other threads.
                grdSettings.Invoke(new MethodInvoker(delegate {
                    row.Cells[0].Value = AName;
                    row.Cells[1].Value = AValue;
                }));
            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// The row index is the enum's integer value, and only the Description cell (cell 1) is
        /// changed.
        /// </summary>
        private void UpdateRowValue(SSEnums.Fields ARow, string AValue)
        {
            try
            {

                grdSettings.Invoke(new MethodInvoker(delegate {
                    int rowIndex = (int)ARow;

                    // This return only leaves the delegate; nothing after the Invoke call is
                    // skipped.
                    if (rowIndex > grdSettings.RowCount) return;
                    DataGridViewRow row = grdSettings.Rows[rowIndex];
                    row.Cells[1].Value = AValue;
                }));
            }
            catch
            {
            }
        }

        private void ShrinkGridView()
        {
            try
            {
                int feedCount = _feedCollection.ActiveVendors.Count;
                // Trims trailing rows until the count is at most 4 plus the number of active
                // vendors. For example, 2 vendors means rows past index 5 are removed.
                int totalCount = 4 + feedCount;

                while (grdSettings.Rows.Count > totalCount)
                {
                    int index = grdSettings.Rows.Count - 1;
                    grdSettings.Rows.RemoveAt(index);
                }
            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }
        private void GrowGridView()
        {
            try
            {
                if (grdSettings.Columns.Count == 0) return;

                int feedCount = _feedCollection.ActiveVendors.Count;
                // The target row count is the number of SSEnums.Fields values plus the number of
                // active vendors. With 5 fields and 2 vendors, rows are added until there are 7.
                int count = ((SSEnums.Fields[])Enum.GetValues(typeof(SSEnums.Fields))).Count();

                int total = count + feedCount;

                while (grdSettings.Rows.Count < total)
                {
                    grdSettings.Rows.Add();
                }
            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void DisplayFeeds()
        {
            try
            {
                // Shrinking first and then growing brings the grid to exactly the row count needed
                // for the current number of active vendors.
                ShrinkGridView();
                GrowGridView();
                // Vendor rows start right after the fixed field rows, so count is both the first
                // vendor row index and the position of the next write.
                int count = ((SSEnums.Fields[])Enum.GetValues(typeof(SSEnums.Fields))).Count();
                for (int index = 0; index < _feedCollection.ActiveVendors.Count; index++)
                {
                    // Stops and logs an error if there is no row left for the next vendor.
                    if (count >= grdSettings.Rows.Count)
                    {
                        Log.Error(MethodBase.GetCurrentMethod(), "rowIndex >= RowCount");
                        break;
                    }

                    IVendorInterface vendor = _feedCollection.ActiveVendors[index];

                    string name = vendor.Vendor.ToString();
                    string status = vendor.Status();

                    // For this one vendor value the label depends on _ensign, which is set from
                    // the client name seen in CreateDefaultClientEntry.
                    if (vendor.Vendor == SSEnums.Vendors.Gain)
                    {
                        if (_ensign)
                        {
                            name = "Cannon";
                        }
                        else
                        {
                            name = "Gain";
                        }
                    }
                    

                    UpdateRowValue(count++, name, status);
                }
            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void ProcessTimer()
        {
            try
            {
                // Outgoing feed strings are sent before new commands are processed, then the feed
                // collection runs its own periodic update.
                ProcessFeedQueue();
                ProcessSoftwareQueue();

                _feedCollection.TimerUpdate();
                // This is a post-increment, so the old value is compared. Values 0 to 11 fail the
                // test and 12 passes, which means the grid and clock refresh on every 13th call,
                // about 1.3 s at the default 100 ms interval.
                if (_displayStep++ > 11)
                {
                    _displayStep = 0;
                    DisplayFeeds();
                    DisplayCurrentTime();
                }

            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void TimerUpdate()
        {
            try
            {
                // The timer is switched off while ProcessTimer runs and switched back on
                // afterwards.
                MainTimer.Enabled = false;
                ProcessTimer();
                MainTimer.Enabled = true;
            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void MainTimer_Tick(object sender, EventArgs e)
        {
            // The tick handler turns the timer off while it works, and after TimerUpdate returns
            // it turns it back on only if _exiting is still false.
            MainTimer.Enabled = false;
            // Once shutdown has begun, the timer stays off.
            if (_exiting) { return; }

            try
            {
                TimerUpdate();
            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
            if (!_exiting) { MainTimer.Enabled = true; }
        }

        private void ShutDownTimer()
        {
            // Called from FormClosing after _exiting is set. The timer is disposed, so it cannot
            // be restarted later.
            MainTimer.Stop();
            MainTimer.Enabled = false;
            MainTimer.Dispose();
        }

        private void DisconnectUdpSender()
        {
            if (_udpSender != null)
            {
                _udpSender.Disconnect();
            }
        }
        private void DisconnectUdpListener()
        {
            if (_udpListener != null)
            {
                _udpListener.Disconnect();
            }
        }
        private void DisconnectFeeds()
        {
            // The feed collection is only null if startup failed before InitializeFeedCollection
            // ran.
            if (_feedCollection == null) return;

            _feedCollection.DisconnectAll();
        }

        private void menuLog_Click(object sender, EventArgs e)
        {
            Log.Show();
        }

        private void ProcessFeedQueue()
        {
            if (_exiting) return;

            // Each string returned by GetAll is sent, in order, through _udpSender to the
            // destinations it has registered.
            string[] list = QueueFeed.GetAll();

            foreach (string command in list)
            {
                _udpSender.Send(command);
            }

        }

        /// <summary>
        /// Decides whether ProcessSoftwareQueue may log a command's full text. It returns false
        /// when Log is null or when the type, upper-cased and trimmed, is one of the listed names;
        /// any other type returns true. For the listed types the caller logs only the type name,
        /// and for GETQUOTES it logs nothing.
        /// </summary>
        private Boolean CanLog(string AType)
        {
            Boolean ret = true;
            try
            {
                string type = AType.ToUpper().Trim();

                if (Log == null)
                {
                    ret = false;
                }

                switch (type)
                {
                    case "OAUTH2":
                        ret = false;
                        break;
                    case "HISTORY":
                        ret = false;
                        break;
                    case "CONNECT":
                        ret = false;
                        break;
                    case "GETQUOTES":
                        ret = false;
                        break;
                    case "PASSWORD":
                        ret = false;
                        break;
                    case "APPID":
                        ret = false;
                        break;
                    case "SEC":
                        ret = false;
                        break;
                    case "CID":
                        ret = false;
                        break;
                    case "LOGIN":
                        ret = false;
                        break;
                    case "AUTHENTICATE":
                        ret = false;
                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }

            return ret;
        }
        /// <summary>
        /// Registers a loopback UDP destination for the client that sent the command. The port
        /// comes from the client's name prefix, or from the command's own port= entry.
        /// </summary>
        private void CreateDefaultClientEntry(string[] AList)
        {

            string ip = "127.0.0.1";
            string port = "0";

            string name = SSLibrary.GetValue("name", AList).Trim();

            // IndexOf(...) == 0 means the name starts with that text. For the three known prefixes
            // a fixed port (4456, 4457 or 4458) is used, and any port= value in the command is
            // ignored. Two of the three also set _ensign.
            if (name.IndexOf("Ensign") == 0)
            { 
                port = "4456";
                _ensign = true;
            }
            else if (name.IndexOf("RoadMap") == 0)
            {
                port ="4457";
            }
            else if (name.IndexOf("EW") == 0)
            {
                port = "4458";
                _ensign = true;
            }
            else
            {
                // Any other name takes its port from the command's port= entry.
                port = SSLibrary.GetValue("port", AList);
            }
           

            _udpSender.AddResave(ip, port, name);
        }

        /// <summary>
        /// Static, so other code can store the token without a reference to the form.
        /// </summary>
        public static void SetAccessToken(string AAccessToken)
        {
            _accessToken = AAccessToken;
        }

        private void menuAbout_Click(object sender, EventArgs e)
        {

        }

        private void MainMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        private void grdSettings_Click(object sender, EventArgs e)
        {
            // Computes seconds since 1970-01-01 for the local time six days ago, with the fraction
            // cut off by the cast to Int64.
            DateTime Jan1970 = new DateTime(1970, 1, 1);
            DateTime input = DateTime.Now.AddDays(-6);
            TimeSpan t = input - Jan1970;
            Double secondsSince = t.TotalSeconds;
            long epoch = (Int64)secondsSince;
        }

        private void Authenticate(string[] AList)
        {
            try
            {
            }
            catch
            {

            }
        }

        private void getHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Only logs a fixed history file path and then a test line; it does not read the
                // file.
                string filename = @"C:\Ensign10\EDS\NinjaTrader\History" + @"\ES 03-23.D";
                Log.Info(MethodBase.GetCurrentMethod(), filename);

                Log.Info(MethodBase.GetCurrentMethod(), "Test");
            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void exitToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            try
            {
               // This is the tray menu's Exit. Close still runs the FormClosing confirmation.
               Close();
            }
            catch
            {
            }

        }

        private void ShowMeTheMoney()
        {
            try
            {
                // Show comes before setting the state to Normal, because SSMainForm_Resize hides
                // the form whenever it is minimized.
                this.Show();
                this.WindowState = FormWindowState.Normal;
                this.BringToFront();
            }
            catch
            {
            }
        }

        private void showToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                ShowMeTheMoney();
            }
            catch
            {
            }
        }

        private void SSMainForm_Resize(object sender, EventArgs e)
        {
            try
            {
                // Minimizing hides the form, leaving only the notify icon, since the form is not
                // shown in the taskbar.
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this.Hide();
                }
                // Maximizing is always turned back into the Normal state.
                if (this.WindowState == FormWindowState.Maximized)
                {
                    this.WindowState = FormWindowState.Normal;
                }

            }
            catch
            {
            }
        }

        private void MainNotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                ShowMeTheMoney();

            }
            catch
            {
            }
        }

        private void GetSchwabHistory()
        {
            try
            {
                // Builds key=value lines (symbol, interval and a request URL) of the same kind
                // that commands carry, and hands them to SSFutureHistoryClass for processing.
                List<string> list = new List<string>();

                list.Add("symbol=ESZ23");
                list.Add("interval=D");
                list.Add("request=https://charts.optionsxpress.com/oxnettools/quote/data_server.aspx?symbol=ESZ23&interval=D&duration=800&PrevTrades=0");

                string[] commands = list.ToArray();

                SSFutureHistoryClass chart = new SSFutureHistoryClass(commands);
                chart.Process();

            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void bearerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GetSchwabHistory();
        }

        private void testToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Test Stuff
            if (!Debugger.IsAttached) return;
            
            List<string> list = new List<string>();

            // Builds a sample CONNECT command and queues it for the next tick. The lines are
            // joined with Environment.NewLine, which is "\r\n" on Windows, the separator
            // ProcessSoftwareQueue splits on.
            list.Add("port = 4456");
            list.Add("type=connect");
            list.Add("name=Ensign10");
            list.Add("username=demo_user");
            list.Add("password=YOUR_PASSWORD");
            list.Add("apiKey=YOUR_API_KEY");
            list.Add("feed="+SSEnums.Vendors.Tradovate.ToString());

            string[] commands = list.ToArray();

            string buffer1  = string.Join(Environment.NewLine, commands);
            QueueSoftware.Enqueue(buffer1);

        }

        private void grdSettings_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void symbolToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void ProcessTrumpia(string[] AList)
        {
            try
            {
                using (TrumpiaWorker  worker = new TrumpiaWorker ())
                {
                    worker.Process(AList);
                    worker.Dispose();
                }
            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void chartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                List<string> list = new List<string>();

                // Passes a mode and a user id to AddUserClass and runs it. The using block
                // disposes it afterwards.
                list.Add("mode=LIVE");
                list.Add("userid=demo_user");

                string[] commands = list.ToArray();

                using (AddUserClass chart = new AddUserClass(commands))
                {
                    chart.Execute();
                }

            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void CannonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The menu text acts as state. The first click renames the item to "Subscribe" and
                // queues a connect command, and every later click queues a subscribe command for a
                // fixed symbol.
                if (cannonToolStripMenuItem.Text == "Polygon")
                {
                    cannonToolStripMenuItem.Text = "Subscribe";

                    List<string> list = new List<string>();

                    list.Add("type=connect");
                    list.Add("feed=Polygon");
                    list.Add("username=BogusUsername");
                    list.Add("password=BogusPassword");
                    list.Add("apiKey=BogusApiKey");
                    list.Add("host=ws://localhost");
                    list.Add("port=8085");

                    string[] commands = list.ToArray();

                    string buffer = string.Join(Environment.NewLine, commands);
                    QueueSoftware.Enqueue(buffer);               
                 }
                else
                {
                    // Subscribe
                    List<string> list = new List<string>();

                    list.Add("type=subscribe");
                    list.Add("feed=Polygon");
                    list.Add("symbol=KO");

                    string[] commands = list.ToArray();

                    string buffer = string.Join(Environment.NewLine, commands);
                    QueueSoftware.Enqueue(buffer);
                }
            }
            catch (Exception ex)
            {
                Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void ProcessSoftwareQueue()
        {
            if (_exiting) { return; }

            try
            {

                // Count is read once, so commands queued while this loop runs are handled on a
                // later tick.
                int count = QueueSoftware.Count();
                for (int index = 0; index < count; index++)
                {
                    // A SHUTDOWN command closes the form, which sets _exiting, so the commands
                    // after it are not processed.
                    if (_exiting) { break; }

                    string buffer = QueueSoftware.Dequeue();

                    string[] stdSeparators = { "\r\n" };

                    // Splits on "\r\n" only, into at most 20 parts, dropping empty lines. For
                    // example, "type=connect\r\nfeed=X" gives two entries and the type CONNECT.
                    // From a 25-line command, the 20th entry holds the remaining lines.
                    string[] list = buffer.Split(stdSeparators, 20, StringSplitOptions.RemoveEmptyEntries);
                    string type = SSLibrary.GetValue("type", list).ToUpper().Trim();

                    // Commands whose type CanLog rejects are logged by type name only, and
                    // GETQUOTES is not logged at all.
                    if (CanLog(type))
                    {
                        Log.Info(MethodBase.GetCurrentMethod(), buffer);
                    }
                    else
                    {
                        if (type != "GETQUOTES")
                            Log.Info(MethodBase.GetCurrentMethod(), type);
                    }

                    switch (type)
                    {
                        case "CONNECT":
                            Log.Info(MethodBase.GetCurrentMethod(), "Connect");
                            // The reply destination is registered before the feed connects.
                            CreateDefaultClientEntry(list);
                            _feedCollection.Connect(list);
                            break;
                        case "DISCONNECT":
                            _feedCollection.Disconnect(list);
                            break;
                        case "SUBSCRIBE":
                            _feedCollection.Subscribe(list);
                            break;
                        case "UNSUBSCRIBE":
                            _feedCollection.Unsubscribe(list);
                            break;
                        case "HISTORY":
                            // Reapplies the en-US culture before every history request.
                            InitRegionSettings();
                            _feedCollection.History(list);
                            break;
                        case "LOGIN":
                            _feedCollection.Login(list);
                            break;
                        case "SAVE":
                            _feedCollection.Save(list);
                            break;
                        case "GETQUOTES":
                            _feedCollection.GetQuotes(list);
                            break;
                        case "HANDSHAKE":
                            CreateDefaultClientEntry(list);
                            break;
                        case "SHUTDOWN":
                            // Clearing _prompt lets FormClosing close the form without showing its
                            // dialogs.
                            _prompt = false;
                            Close();
                            break;
                        case "AUTHENTICATE":
                            Authenticate(list);
                            break;
                        case "TRUMPIA":
                            ProcessTrumpia(list);
                            break;

                    }
                }
            }
            catch (Exception ex)
            {
                // Logs only the exception message, as Info.
                Log.Info(MethodBase.GetCurrentMethod(), ex.Message);
            }
        }
    }

}
