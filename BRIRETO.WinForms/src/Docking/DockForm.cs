using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.Docking
{
    /// <summary>
    /// Floating window holding views undocked from the workspace (a single view, tabs or splits).
    /// Dragging it by its caption over a dock site docks its content back.
    /// </summary>
    public class DockForm : FormFixedToolStripTip, IViewState, IUpdateMinSize
    {
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HTCAPTION = 2;

        public static readonly List<DockForm> OpenedForms = new List<DockForm>();

        /// <summary> Connection state shown on the status bars of all floating windows </summary>
        public static TrackedProperty<ConnectionState> ConnectionState = new TrackedProperty<ConnectionState>();

        /// <summary> Suffix of every window title (e.g. " DEMO") </summary>
        public static string PlatformTypeHeaderAppendix = string.Empty;

        private readonly DockFormPanel _content = new DockFormPanel { Dock = DockStyle.Fill };
        private readonly MenuStrip _menu = new MenuStrip { Visible = false };
        private readonly StatusStrip _status = new StatusStrip { SizingGrip = true };
        private readonly ToolStripStatusLabel _connection = new ToolStripStatusLabel();
        private readonly ToolStripStatusLabel _clock = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleRight };
        private readonly Timer _clockTimer = new Timer { Interval = 1000 };
        private readonly DefaultDockProperties _properties = new DefaultDockProperties();

        public DockForm()
        {
            SuspendLayout();
            ShowInTaskbar = true;
            KeyPreview = true;
            StartPosition = FormStartPosition.Manual;
            _status.Items.AddRange(new ToolStripItem[] { _connection, _clock });
            Controls.Add(_content);
            Controls.Add(_status);
            Controls.Add(_menu);
            MainMenuStrip = _menu;
            ResumeLayout();
            if (UIGlobal.Labeling?.Icon != null)
                Icon = UIGlobal.Labeling.Icon;
            _clockTimer.Tick += (s, e) => UpdateStatus();
            ConnectionState.PropertyChanged += ConnectionState_Changed;
            OpenedForms.Add(this);
            UpdateStatus();
        }

        #region Properties

        public Control Contained
        {
            get => _content.Controls.Count > 0 ? _content.Controls[0] : null;
            set
            {
                var old = Contained;
                if (old == value) return;
                if (old != null)
                {
                    old.TextChanged -= Contained_TextChanged;
                    old.Parent = null;
                }
                if (value == null) return;
                var screenLocation = value.Location;
                var size = value.Size;
                value.Parent = null;
                value.Dock = DockStyle.Fill;
                if (!Visible)
                {
                    if (!size.IsEmpty)
                        ClientSize = SizeFromContent(size);
                    if (StartPosition == FormStartPosition.Manual)
                        Location = screenLocation;
                }
                value.Parent = _content;
                value.Visible = true;
                value.TextChanged += Contained_TextChanged;
                if (value is DockContainer dc)
                    ApplyProperties(dc.DefaultDockProperties);
                UpdateTitle();
                UpdateMinSize();
            }
        }

        internal Size SizeFromContent(Size content)
        {
            return new Size(content.Width, content.Height + (_menu.Visible ? _menu.Height : 0) + (_status.Visible ? _status.Height : 0));
        }

        public bool MenuBar
        {
            get => _properties.MenuBar;
            set
            {
                _properties.MenuBar = value;
                _menu.Visible = value && _menu.Items.Cast<ToolStripItem>().Any(i => i.Available);
            }
        }

        public bool StatusBar
        {
            get => _properties.StatusBar;
            set
            {
                _properties.StatusBar = value;
                _status.Visible = value;
                _clockTimer.Enabled = value;
            }
        }

        /// <summary> Shown in the task bar and not minimized with the main window </summary>
        public bool Independent
        {
            get => _properties.Independent;
            set
            {
                _properties.Independent = value;
                ShowInTaskbar = value;
                ApplyOwner();
            }
        }

        public bool Dockable
        {
            get => _properties.Dockable;
            set => _properties.Dockable = value;
        }

        public bool FullDate
        {
            get => _properties.FullDate;
            set
            {
                _properties.FullDate = value;
                UpdateStatus();
            }
        }

        public new bool TopMost
        {
            get => base.TopMost;
            set
            {
                _properties.TopMost = value;
                base.TopMost = value;
            }
        }

        internal void ApplyProperties(DefaultDockProperties properties)
        {
            MenuBar = properties.MenuBar;
            StatusBar = properties.StatusBar;
            Independent = properties.Independent;
            Dockable = properties.Dockable;
            FullDate = properties.FullDate;
            TopMost = properties.TopMost;
        }

        private void ApplyOwner()
        {
            var main = ViewManager.Manager.MainForm;
            if (main == null || main == this || IsDisposed) return;
            Owner = Independent ? null : main;
        }

        /// <summary> Stores the window's properties into the containers it holds, for the next time they float </summary>
        public void StoreDefaultDockProperties(Control contained)
        {
            if (contained == null) return;
            if (contained is DockContainer dc)
            {
                var xml = new XmlDocument();
                var element = xml.CreateElement("State");
                using (var writer = element.CreateNavigator().AppendChild())
                    _properties.WriteState(writer);
                dc.DefaultDockProperties = new DefaultDockProperties();
                dc.DefaultDockProperties.ReadState(element);
            }
            foreach (Control child in contained.Controls)
                StoreDefaultDockProperties(child);
        }

        #endregion

        #region Title and status

        private void Contained_TextChanged(object sender, EventArgs e)
        {
            UpdateTitle();
        }

        private void UpdateTitle()
        {
            var text = Contained?.Text;
            if (string.IsNullOrEmpty(text))
                text = UIGlobal.Labeling?.AppTitle ?? string.Empty;
            Text = text + PlatformTypeHeaderAppendix;
        }

        private void ConnectionState_Changed(ConnectionState state)
        {
            if (IsDisposed) return;
            if (InvokeRequired)
                BeginInvoke(new Action(UpdateStatus));
            else
                UpdateStatus();
        }

        private void UpdateStatus()
        {
            var state = ConnectionState.Value;
            _connection.Text = Resources.Localize(state.ToString());
            _connection.ForeColor = state == Docking.ConnectionState.Connected ? Color.DarkGreen
                : state == Docking.ConnectionState.Connecting ? Color.DarkGoldenrod : Color.DarkRed;
            _clock.Text = DateTime.Now.ToString(FullDate ? "G" : "T", CultureInfo.CurrentCulture);
        }

        #endregion

        #region Window handling

        public static void ShowAll()
        {
            foreach (var form in OpenedForms.ToList())
            {
                if (form.IsDisposed || form.Visible) continue;
                form.ApplyOwner();
                form.Show();
            }
        }

        /// <summary> The window a message box should be shown over </summary>
        public static Form GetTopmostForm()
        {
            return Form.ActiveForm
                ?? OpenedForms.LastOrDefault(f => f.Visible && f.TopMost)
                ?? ViewManager.Manager.MainForm
                ?? OpenedForms.LastOrDefault(f => f.Visible);
        }

        protected override void OnLoad(EventArgs e)
        {
            ApplyOwner();
            base.OnLoad(e);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCLBUTTONDOWN && m.WParam.ToInt64() == HTCAPTION && Environment.OSVersion.Platform == PlatformID.Win32NT && Dockable && DockManager.Instance.AllowDrag && WindowState == FormWindowState.Normal)
            {
                var p = MousePosition;
                Activate();
                DockManager.Instance.StartDragging(this, p.X, p.Y);
                return;
            }
            base.WndProc(ref m);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            return ViewManager.Manager.ProcessCmdKey(_menu.Items, keyData) || base.ProcessCmdKey(ref msg, keyData);
        }

        public void UpdateMinSize()
        {
            var contained = Contained;
            if (contained == null) return;
            var extra = Size - ClientSize;
            var min = SizeFromContent(contained.MinimumSize);
            MinimumSize = new Size(min.Width + extra.Width, min.Height + extra.Height);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && Contained != null)
            {
                var cancel = new System.ComponentModel.CancelEventArgs();
                foreach (var panel in Panels(Contained))
                {
                    panel.OnClosing(cancel);
                    if (cancel.Cancel)
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            var contained = Contained;
            if (contained != null)
            {
                foreach (var panel in Panels(contained).ToList())
                    panel.Close(true);
                if (!contained.IsDisposed)
                {
                    contained.Parent = null;
                    contained.Dispose();
                }
            }
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                OpenedForms.Remove(this);
                ConnectionState.PropertyChanged -= ConnectionState_Changed;
                _clockTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        private static IEnumerable<BasePanel> Panels(Control root)
        {
            if (root is BasePanel panel)
            {
                yield return panel;
                yield break;
            }
            foreach (Control child in root.Controls)
                foreach (var p in Panels(child))
                    yield return p;
        }

        #endregion

        #region Layout state

        public void WriteState(XmlWriter state)
        {
            state.WriteStartElement(nameof(DockForm));
            try
            {
                var bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
                state.WriteAttributeString("Left", bounds.Left.ToString(CultureInfo.InvariantCulture));
                state.WriteAttributeString("Top", bounds.Top.ToString(CultureInfo.InvariantCulture));
                state.WriteAttributeString("Width", bounds.Width.ToString(CultureInfo.InvariantCulture));
                state.WriteAttributeString("Height", bounds.Height.ToString(CultureInfo.InvariantCulture));
                state.WriteAttributeString(nameof(WindowState), WindowState.ToString());
                _properties.WriteState(state);
                (Contained as IViewState)?.WriteState(state);
            }
            finally
            {
                state.WriteEndElement();
            }
        }

        public void ReadState(XmlElement state)
        {
            _properties.ReadState(state);
            ApplyProperties(_properties);
            var content = state.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.Name != nameof(DefaultDockProperties));
            if (content != null)
                Contained = ViewManager.Manager.CreateControl(content, ClientSize);
            if (state.HasAttribute("Left"))
            {
                var bounds = new Rectangle(
                    int.Parse(state.GetAttribute("Left"), CultureInfo.InvariantCulture),
                    int.Parse(state.GetAttribute("Top"), CultureInfo.InvariantCulture),
                    int.Parse(state.GetAttribute("Width"), CultureInfo.InvariantCulture),
                    int.Parse(state.GetAttribute("Height"), CultureInfo.InvariantCulture));
                Bounds = Tools.FitToScreen(bounds);
            }
            if (Enum.TryParse(state.GetAttribute(nameof(WindowState)), out FormWindowState windowState) && windowState != FormWindowState.Minimized)
                WindowState = windowState;
        }

        #endregion
    }
}
