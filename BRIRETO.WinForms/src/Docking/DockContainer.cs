using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking.ToolStrips;
using ToolStrip = BRIRETO.WinForms.Docking.ToolStrips.ToolStrip;

namespace BRIRETO.WinForms.Docking
{
    /// <summary>
    /// Frame of one view in the layout: a caption header (drag it to move the view, right-click for
    /// its menu), the tool bars built from the view's actions, and the view itself. Offers dock sites
    /// on its four sides and as a tab.
    /// </summary>
    public class DockContainer : Panel, IDockingContainer, IViewState, IUpdateMinSize, IResizeByRequest
    {
        internal const string ToolStripsXmlNode = "ToolStrips";
        private const int HeaderSize = 18;

        protected readonly Panel pnlHeader = new HeaderPanel();
        public readonly XToolStripContainer toolStripContainer;
        protected readonly ActionList.ActionList actionList = new ActionList.ActionList();
        protected bool inUpdate;

        private readonly List<ToolStrip> _toolStrips = new List<ToolStrip>();
        private Control _contained;
        private bool _topHeader = true;
        private bool _showToolBars = true;
        private bool _lockToolBars;
        private bool _hot;
        private bool _edited;

        public DockContainer()
        {
            DockSites.Add(new DockSite(this, DockPlace.Left));
            DockSites.Add(new DockSite(this, DockPlace.Top));
            DockSites.Add(new DockSite(this, DockPlace.Right));
            DockSites.Add(new DockSite(this, DockPlace.Bottom));
            DockSites.Add(new DockSiteContainerTab(this));

            SuspendLayout();
            if (HasToolStrips)
            {
                toolStripContainer = new XToolStripContainer { Dock = DockStyle.Fill };
                toolStripContainer.ContentPanel.Padding = new Padding(0);
                Controls.Add(toolStripContainer);
            }
            pnlHeader.Height = HeaderSize;
            pnlHeader.Width = HeaderSize;
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Paint += Header_Paint;
            pnlHeader.MouseDown += Header_MouseDown;
            pnlHeader.MouseUp += Header_MouseUp;
            pnlHeader.DoubleClick += (s, e) => { if (DockManager.Instance.AllowDrag) DockManager.Instance.Undock(this, false); };
            Controls.Add(pnlHeader);
            ResumeLayout();
            Size = new Size(300, 200);
            _showToolBars = false;
            SetToolStripPanelsVisible(false);
        }

        public DockContainer(BasePanel panel) : this()
        {
            Contained = panel;
            if (panel != null)
                Size = panel.Size + new Size(0, HeaderSize);
        }

        /// <summary> Whether the container has its own tool bars (a tab container shows those of its pages) </summary>
        protected virtual bool HasToolStrips => true;

        public DockSiteList DockSites { get; } = new DockSiteList();

        Rectangle IDockingContainer.ClientRectangle => ClientRectangle;

        /// <summary> Dock properties the view gets when it floats in its own window </summary>
        public DefaultDockProperties DefaultDockProperties { get; set; } = new DefaultDockProperties();

        public event EventHandler Configured;

        #region Content

        public Control Contained
        {
            get => _contained;
            set
            {
                if (_contained == value) return;
                if (_contained != null)
                {
                    _contained.TextChanged -= Contained_TextChanged;
                    if (_contained.Parent == ContentParent)
                        _contained.Parent = null;
                }
                _contained = value;
                if (value != null)
                {
                    ConfigureContextMenu();
                    value.Dock = DockStyle.Fill;
                    value.Parent = ContentParent;
                    value.TextChanged += Contained_TextChanged;
                    value.Visible = true;
                    Contained_TextChanged(value, EventArgs.Empty);
                }
                UpdateMinSize();
            }
        }

        private Control ContentParent => (Control)toolStripContainer?.ContentPanel ?? this;

        public virtual BasePanel BasePanel => _contained as BasePanel;

        /// <summary> Actions of the contained view (the tool bars show them) </summary>
        public ActionList.ActionList ActionList => BasePanel?.actionList ?? actionList;

        private void Contained_TextChanged(object sender, EventArgs e)
        {
            var panel = sender as BasePanel;
            Text = panel != null ? panel.HeaderText : ((Control)sender).Text;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            pnlHeader.Invalidate();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            UpdateHeaderVisibility();
        }

        #endregion

        #region Header

        public bool HeaderVisible { get; private set; } = true;

        /// <summary> Header above the view (true) or as a bar on its left (false) </summary>
        public bool TopHeader
        {
            get => _topHeader;
            set
            {
                _topHeader = value;
                pnlHeader.Dock = value ? DockStyle.Top : DockStyle.Left;
                pnlHeader.Invalidate();
                UpdateMinSize();
            }
        }

        public void UpdateHeaderVisibility()
        {
            UpdateHeaderVisibility(!(Parent is IStandardCaptionContainer));
        }

        protected virtual void UpdateHeaderVisibility(bool value)
        {
            HeaderVisible = value;
            pnlHeader.Visible = value;
            UpdateMinSize();
        }

        /// <summary> Marks the view as wanting attention (the header or tab blinks) </summary>
        public bool Hot
        {
            get => _hot;
            set
            {
                if (_hot == value) return;
                _hot = value;
                pnlHeader.Invalidate();
                if (value && Parent is DockTabPage page)
                    page.TabControl?.BecameHot();
            }
        }

        /// <summary> The view holds the focus </summary>
        public bool Active => ContainsFocus;

        private Rectangle CloseBox
        {
            get
            {
                var r = pnlHeader.ClientRectangle;
                return TopHeader ? new Rectangle(r.Right - r.Height, 0, r.Height, r.Height) : new Rectangle(0, 0, r.Width, r.Width);
            }
        }

        private void Header_Paint(object sender, PaintEventArgs e)
        {
            var r = pnlHeader.ClientRectangle;
            var active = ContainsFocus;
            using (var back = new SolidBrush(Hot && DateTime.UtcNow.Second % 2 == 0 ? SystemColors.Highlight : active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption))
                e.Graphics.FillRectangle(back, r);
            var fore = active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
            var close = CloseBox;
            if (TopHeader)
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(2, 0, r.Width - close.Width - 2, r.Height), fore,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            }
            else
            {
                e.Graphics.TranslateTransform(0, r.Height);
                e.Graphics.RotateTransform(-90);
                TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(2, 0, r.Height - close.Height - 2, r.Width), fore,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                e.Graphics.ResetTransform();
            }
            close.Inflate(-4, -4);
            using (var pen = new Pen(fore, 2))
            {
                e.Graphics.DrawLine(pen, close.Left, close.Top, close.Right, close.Bottom);
                e.Graphics.DrawLine(pen, close.Left, close.Bottom, close.Right, close.Top);
            }
        }

        private void Header_MouseDown(object sender, MouseEventArgs e)
        {
            BasePanel?.Focus();
            if (e.Button == MouseButtons.Left && !CloseBox.Contains(e.Location) && DockManager.Instance.AllowDrag)
            {
                var p = pnlHeader.PointToScreen(e.Location);
                DockManager.Instance.StartDragging(this, p.X, p.Y);
            }
        }

        private void Header_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && CloseBox.Contains(e.Location))
            {
                var cancel = new System.ComponentModel.CancelEventArgs();
                BasePanel?.OnClosing(cancel);
                if (!cancel.Cancel)
                    Close(true);
            }
            else if (e.Button == MouseButtons.Right)
                CreateHeaderMenu().Show(pnlHeader, e.Location);
        }

        private ContextMenuStrip CreateHeaderMenu()
        {
            var menu = new ContextMenuStrip();
            menu.Items.Add(Resources.Localize("Close"), null, (s, e) => Close(true));
            menu.Items.Add(Resources.Localize("Undock"), null, (s, e) => DockManager.Instance.Undock(this, false));
            menu.Items.Add(new ToolStripSeparator());
            if (HasToolStrips)
            {
                menu.Items.Add(new ToolStripMenuItem(Resources.Localize("Show Toolbars"), null, (s, e) => ShowToolBars = !ShowToolBars) { Checked = ShowToolBars });
                menu.Items.Add(new ToolStripMenuItem(Resources.Localize("Lock Toolbars"), null, (s, e) => LockToolBars = !LockToolBars) { Checked = LockToolBars });
                menu.Items.Add(new CustomizeToolMenuItem(this));
            }
            menu.Items.Add(new ToolStripMenuItem(Resources.Localize("Top Header"), null, (s, e) => TopHeader = !TopHeader) { Checked = TopHeader });
            menu.Closed += (s, e) => BeginInvoke(new Action(menu.Dispose));
            return menu;
        }

        private sealed class HeaderPanel : Panel
        {
            public HeaderPanel()
            {
                SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            }
        }

        #endregion

        #region Closing and floating

        public void Close()
        {
            Close(true);
        }

        public virtual void Close(bool saveInRecentViews)
        {
            DockManager.Instance.Undock(this, true);
            Destroy(saveInRecentViews);
        }

        protected virtual void Destroy(bool saveInRecentViews)
        {
            var panel = BasePanel;
            if (panel != null)
                panel.Close(saveInRecentViews);
            else
                Dispose();
        }

        /// <summary> Shows the view in a floating window of its own </summary>
        public DockForm Popup(bool show)
        {
            var panel = BasePanel;
            var size = Size;
            if (panel?.Attribute != null)
            {
                if (panel.Attribute.DefaultWidth > 0) size.Width = panel.Attribute.DefaultWidth;
                if (panel.Attribute.DefaultHeight > 0) size.Height = panel.Attribute.DefaultHeight;
            }
            Parent = null;
            var form = new DockForm { StartPosition = FormStartPosition.Manual };
            form.ApplyProperties(DefaultDockProperties);
            form.Contained = this;
            form.ClientSize = form.SizeFromContent(size);
            var main = ViewManager.Manager.MainForm;
            var area = main != null ? main.Bounds : Screen.PrimaryScreen.WorkingArea;
            form.Location = new Point(area.Left + Math.Max(0, (area.Width - form.Width) / 2), area.Top + Math.Max(0, (area.Height - form.Height) / 2));
            if (show)
                form.Show();
            return form;
        }

        #endregion

        #region Minimum size and resizing

        public virtual void UpdateMinSize()
        {
            if (inUpdate) return;
            inUpdate = true;
            try
            {
                MinimumSize = GetMinSize();
                PropagateMinSize(this);
            }
            finally
            {
                inUpdate = false;
            }
        }

        protected virtual Size GetMinSize()
        {
            var content = _contained?.MinimumSize ?? Size.Empty;
            int extraW = Padding.Horizontal, extraH = Padding.Vertical;
            if (HeaderVisible)
            {
                if (TopHeader) extraH += pnlHeader.Height;
                else extraW += pnlHeader.Width;
            }
            if (toolStripContainer != null && ShowToolBars)
            {
                extraH += toolStripContainer.TopToolStripPanel.Height + toolStripContainer.BottomToolStripPanel.Height;
                extraW += toolStripContainer.LeftToolStripPanel.Width + toolStripContainer.RightToolStripPanel.Width;
            }
            return new Size(content.Width + extraW, content.Height + extraH);
        }

        /// <summary> Asks the containers above ctrl to give it deltaSize more room </summary>
        public static bool CallParentResizeRequest(Control ctrl, Size deltaSize)
        {
            Control child = ctrl;
            for (Control parent = ctrl.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is IResizeByRequest resizer)
                    return resizer.ResizeRequest(child, deltaSize);
                if (parent is Form form)
                {
                    if (form is DockForm && form.WindowState == FormWindowState.Normal)
                    {
                        form.Size += deltaSize;
                        return true;
                    }
                    return false;
                }
                if (!(parent is Controls.DelayedLayoutPanel))
                    child = parent;
            }
            return false;
        }

        public bool ResizeRequest(Control sender, Size deltaSize)
        {
            return CallParentResizeRequest(this, deltaSize);
        }

        /// <summary> Tells the nearest container above ctrl that its minimum size changed </summary>
        public static void PropagateMinSize(Control ctrl)
        {
            for (Control parent = ctrl.Parent; parent != null; parent = parent.Parent)
            {
                if (parent is IUpdateMinSize updater)
                {
                    updater.UpdateMinSize();
                    return;
                }
                if (parent is Form)
                    return;
            }
        }

        #endregion

        #region Tool bars

        public List<ToolStrip> ToolStrips => _toolStrips;

        public List<ToolStrip> FloatingToolStrips { get; } = new List<ToolStrip>();

        public bool ShowToolBars
        {
            get => _showToolBars;
            set
            {
                _showToolBars = value;
                SetToolStripPanelsVisible(value);
                if (!value)
                    CloseAllFloatingPanels();
                BasePanel?.OnToolBarVisibleChanged(value);
                UpdateMinSize();
            }
        }

        private void SetToolStripPanelsVisible(bool value)
        {
            if (toolStripContainer == null) return;
            toolStripContainer.TopToolStripPanelVisible = value;
            toolStripContainer.BottomToolStripPanelVisible = value;
            toolStripContainer.LeftToolStripPanelVisible = value;
            toolStripContainer.RightToolStripPanelVisible = value;
        }

        public bool LockToolBars
        {
            get => _lockToolBars;
            set
            {
                _lockToolBars = value;
                UpdateGripStyle();
            }
        }

        public void UpdateGripStyle()
        {
            foreach (var strip in _toolStrips)
                strip.GripStyle = LockToolBars ? ToolStripGripStyle.Hidden : ToolStripGripStyle.Visible;
        }

        public void CloseAllFloatingPanels()
        {
            foreach (var strip in FloatingToolStrips.ToList())
                strip.CloseFloatingPanel();
        }

        private ToolStrip AddToolStrip(string name)
        {
            var strip = new ToolStrip { Text = name };
            toolStripContainer.TopToolStripPanel.Join(strip, toolStripContainer.TopToolStripPanel.Rows.Length);
            _toolStrips.Add(strip);
            return strip;
        }

        private void ClearToolStrips()
        {
            CloseAllFloatingPanels();
            FloatingToolStrips.Clear();
            foreach (var strip in _toolStrips)
            {
                strip.Parent = null;
                strip.Dispose();
            }
            _toolStrips.Clear();
        }

        /// <summary> Builds tool bars from the action groups of the view </summary>
        public void AutoConfigure(bool stripPerGroup, bool reset, bool separators, ToolStripItemDisplayStyle displayStyle)
        {
            if (toolStripContainer == null) return;
            if (!reset && _toolStrips.Any(s => s.Items.Count > 0)) return;
            ClearToolStrips();
            var actions = ActionList;
            ToolStrip strip = null;
            foreach (var group in actions.ActionGroups)
            {
                var configurable = group.Actions.Where(a => a.Configurable).ToList();
                if (configurable.Count == 0) continue;
                if (strip == null || stripPerGroup)
                    strip = AddToolStrip(group.LocalizedText);
                else if (separators)
                    strip.Items.Add(new ToolSeparator());
                foreach (var action in configurable)
                {
                    var item = StripConfigureForm.CreateButtonFor(action);
                    item.DisplayStyle = action.ShownImage == null ? ToolStripItemDisplayStyle.Text : displayStyle;
                    item.Tag = actions;
                    strip.Items.Add(item);
                    actions.SetAction(item, action.Name);
                }
            }
            foreach (var s in _toolStrips)
                s.Items.Add(new ExtenderToolMenuItem());
            UpdateGripStyle();
            UpdateMinSize();
        }

        /// <summary> Fills the view's context menu from its action groups, as AutoConfigure builds the tool bars from them (actions already there stay as they are) </summary>
        private void ConfigureContextMenu()
        {
            var menu = BasePanel?.ContextMenu;
            if (menu == null) return;
            var actions = ActionList;
            foreach (var group in actions.ActionGroups)
            {
                var configurable = group.Actions.Where(a => a.Configurable && !menu.Items.Cast<ToolStripItem>().Any(i => actions.GetAction(i) == a.Name)).ToList();
                if (configurable.Count == 0) continue;
                if (menu.Items.Count > 0)
                    menu.Items.Add(new ToolStripSeparator());
                foreach (var action in configurable)
                {
                    var item = StripConfigureForm.CreateMenuItemFor(action);
                    menu.Items.Add(item);
                    actions.SetAction(item, action.Name);
                }
            }
        }

        /// <summary> Leaves one empty tool bar, to be filled by the view or the user </summary>
        public void ResetToolStrips()
        {
            if (toolStripContainer == null) return;
            ClearToolStrips();
            AddToolStrip(BasePanel?.HeaderText ?? Text);
        }

        /// <summary> Opens the tool bar designer </summary>
        public void Configure()
        {
            if (toolStripContainer == null) return;
            ShowToolBars = true;
            if (_toolStrips.Count == 0)
                AddToolStrip(BasePanel?.HeaderText ?? Text);
            ActionList.DesignAtRuntime = true;
            foreach (var strip in _toolStrips)
                strip.DesignAtRuntime = true;
            new StripConfigureForm(this).Show(FindForm());
        }

        /// <summary> Closes the tool bar designer: the tool bars work again </summary>
        public void EndConfigure()
        {
            ActionList.DesignAtRuntime = false;
            foreach (var strip in _toolStrips)
                strip.DesignAtRuntime = false;
            UpdateGripStyle();
            if (_edited && BasePanel != null)
            {
                var category = ViewManager.Manager.ViewRegistry.GetCategory(BasePanel.GetType());
                if (category != null)
                    category.Prototype = GetConfig();
                _edited = false;
            }
            Configured?.Invoke(this, EventArgs.Empty);
        }

        /// <summary> The tool bars were changed by the user </summary>
        public void MarkEdited()
        {
            _edited = true;
        }

        public void WriteToolStrips(XmlWriter state)
        {
            state.WriteStartElement(ToolStripsXmlNode);
            try
            {
                state.WriteAttributeString(nameof(ShowToolBars), ShowToolBars.ToString());
                state.WriteAttributeString(nameof(LockToolBars), LockToolBars.ToString());
                foreach (var strip in _toolStrips)
                    strip.WriteState(state);
            }
            finally
            {
                state.WriteEndElement();
            }
        }

        public void ReadToolStrips(XmlElement state)
        {
            if (state == null || toolStripContainer == null) return;
            ClearToolStrips();
            foreach (XmlElement child in state.ChildNodes.OfType<XmlElement>())
            {
                var strip = AddToolStrip(null);
                strip.ReadState(child, toolStripContainer, true);
            }
            if (state.HasAttribute(nameof(LockToolBars)))
                LockToolBars = bool.Parse(state.GetAttribute(nameof(LockToolBars)));
            else
                UpdateGripStyle();
            if (state.HasAttribute(nameof(ShowToolBars)))
                ShowToolBars = bool.Parse(state.GetAttribute(nameof(ShowToolBars)));
        }

        public static void WriteToolStipItems(ActionList.ActionList actionList, XmlWriter state, ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                if (item is ExtenderToolMenuItem) continue;
                state.WriteStartElement(item.GetType().Name);
                try
                {
                    var action = actionList?.GetAction(item);
                    if (!string.IsNullOrEmpty(action))
                        state.WriteAttributeString("Action", action);
                    state.WriteAttributeString("DisplayStyle", item.DisplayStyle.ToString());
                    if (!item.Available)
                        state.WriteAttributeString("Visible", bool.FalseString);
                    (item as IViewState)?.WriteState(state);
                }
                finally
                {
                    state.WriteEndElement();
                }
            }
        }

        public static void ReadToolStripItems(ActionList.ActionList actionList, XmlElement state, ToolStripItemCollection items)
        {
            foreach (XmlElement child in state.ChildNodes.OfType<XmlElement>())
            {
                var item = CreateToolStripItem(child.Name);
                if (item == null) continue;
                item.Tag = actionList;
                if (child.HasAttribute("DisplayStyle") && Enum.TryParse(child.GetAttribute("DisplayStyle"), out ToolStripItemDisplayStyle style))
                    item.DisplayStyle = style;
                items.Add(item);
                var action = child.GetAttribute("Action");
                if (!string.IsNullOrEmpty(action))
                {
                    var act = actionList?.Find(action);
                    if (act == null)
                    {
                        items.Remove(item);
                        continue;
                    }
                    item.Text = act.LocalizedText;
                    item.Image = act.ShownImage;
                    actionList.SetAction(item, action);
                }
                (item as IViewState)?.ReadState(child);
                if (child.GetAttribute("Visible") == bool.FalseString)
                    item.Available = false;
            }
        }

        private static ToolStripItem CreateToolStripItem(string name)
        {
            switch (name)
            {
                case nameof(ToolButton): return new ToolButton();
                case nameof(ToolDropDownButton): return new ToolDropDownButton();
                case nameof(ToolSplitButton): return new ToolSplitButton();
                case nameof(ToolMenuItem): return new ToolMenuItem();
                case nameof(ToolSeparator): return new ToolSeparator();
                case nameof(ToolComboBox): return new ToolComboBox();
                case nameof(ToolCheckBox): return new ToolCheckBox();
            }
            return null;
        }

        #endregion

        #region Layout state

        /// <summary> The element of the contained view inside a container's element </summary>
        public static XmlElement GetContainedControlConfig(XmlElement state)
        {
            return state.ChildNodes.OfType<XmlElement>()
                .FirstOrDefault(e => e.Name != ToolStripsXmlNode && e.Name != nameof(DefaultDockProperties));
        }

        public void WriteState(XmlWriter state)
        {
            state.WriteStartElement(nameof(DockContainer));
            try
            {
                state.WriteAttributeString(nameof(TopHeader), TopHeader.ToString());
                DefaultDockProperties.WriteState(state);
                if (toolStripContainer != null)
                    WriteToolStrips(state);
                (_contained as IViewState)?.WriteState(state);
            }
            finally
            {
                state.WriteEndElement();
            }
        }

        public void ReadState(XmlElement state)
        {
            ReadState(state, null);
        }

        public void ReadState(XmlElement state, Type type)
        {
            if (state.HasAttribute(nameof(TopHeader)))
                TopHeader = bool.Parse(state.GetAttribute(nameof(TopHeader)));
            DefaultDockProperties.ReadState(state);
            var content = GetContainedControlConfig(state);
            if (content != null)
            {
                var control = ViewManager.Manager.CreateControl(content, ClientSize, type);
                Contained = control;
            }
            ReadToolStrips(state.SelectSingleNode(ToolStripsXmlNode) as XmlElement);
        }

        /// <summary> The whole state of this container as an element </summary>
        public XmlElement GetConfig()
        {
            var sw = new StringWriter();
            using (var xw = XmlWriter.Create(sw, new XmlWriterSettings { OmitXmlDeclaration = true }))
                WriteState(xw);
            var doc = new XmlDocument();
            doc.LoadXml(sw.ToString());
            return doc.DocumentElement;
        }

        /// <summary> Takes the tool bars and header settings of a saved container </summary>
        public void CopyConfiguration(XmlElement config)
        {
            if (config == null) return;
            if (config.HasAttribute(nameof(TopHeader)))
                TopHeader = bool.Parse(config.GetAttribute(nameof(TopHeader)));
            DefaultDockProperties.ReadState(config);
            ReadToolStrips(config.SelectSingleNode(ToolStripsXmlNode) as XmlElement);
        }

        public void CopyConfiguration(DockContainer source)
        {
            if (source == null) return;
            CopyConfiguration(source.GetConfig());
            if (source.BasePanel != null)
                BasePanel?.CopyConfiguration(source.BasePanel);
        }

        #endregion

        /// <summary> Tab site of a single view: turns it into a tab container holding both views </summary>
        private sealed class DockSiteContainerTab : DockSite
        {
            public DockSiteContainerTab(DockContainer owner) : base(owner, DockPlace.Tab)
            {
            }

            public override bool IsAllowable(Control dp) => base.IsAllowable(dp) && !(_Owner is DockTabContainer);

            public override void DoDock(Control panel)
            {
                var owner = (DockContainer)_Owner;
                var tabbed = owner.Parent is DockTabPage page ? (IDockingContainer)page.TabControl : owner.Parent as DockChainControl;
                if (tabbed != null)
                {
                    tabbed.DockSites.Find(DockPlace.Tab).DoDock(panel);
                    return;
                }
                var parent = owner.Parent;
                var dock = owner.Dock;
                var bounds = owner.Bounds;
                var tabs = new DockTabContainer { Bounds = bounds };
                if (parent != null)
                {
                    var index = parent.Controls.GetChildIndex(owner);
                    owner.Parent = null;
                    tabs.Parent = parent;
                    parent.Controls.SetChildIndex(tabs, index);
                }
                tabs.Dock = dock;
                new DockSiteTabBase(tabs.TabControlHost).DoDock(owner);
                new DockSiteTabBase(tabs.TabControlHost).DoDock(panel);
            }
        }
    }
}
