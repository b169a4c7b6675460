/*
 * Hosts docked controls as tabs along the bottom edge, wrapping each one in a DockTabPage and
 * copying the selected page's header into the parent DockTabContainer. A right-click menu acts on
 * the tab under the mouse: close, undock, move left or right, and rename. A left press starts a
 * tab drag through DockManager, and drops are routed to the panel of the tab under the pointer.
 * Tabs whose panel is hot blink through owner drawing, driven by a one-second timer that stops
 * once no page is hot. AllowDrop is recomputed after pages are added, undocked or closed, and the
 * minimum size grows to fit the largest child minimum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml.Serialization;

using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using System.Security.Permissions;

namespace BRIRETO.WinForms.Docking {
    public class DockTabControl : TabControl, ITabbedControl, IUpdateMinSize, IDockingContainer {
        public DockTabControl() {
            Alignment = TabAlignment.Bottom;
            Appearance = TabAppearance.Normal;
            // Registers the bottom-strip drop site defined by DockSiteTab below as this control's
            // docking target.
            DockSites.Add(new DockSiteTab(this));

            // The items are created without text and UpdateMenuItemsText fills in localized
            // captions right after; the order added here is the order shown in the menu.
            _miHide = _cmPage.Items.Add(null, null, Menu_Hide);
            _miUndock = _cmPage.Items.Add(null, null, Menu_Undock);
            _miLeft = _cmPage.Items.Add(null, null, Menu_MoveLeft);
            _miRight = _cmPage.Items.Add(null, null, Menu_MoveRight);
            _miRename = _cmPage.Items.Add(null, null, Menu_Rename);

            UpdateMenuItemsText();

            _cmPage.Opening += cmPage_Opening;

            // Owner drawing and the blink timer are enabled only where visual styles can render;
            // otherwise the stock tab drawing is used and OnDrawItem is not called.
            if (VisualStyleRenderer.IsSupported) {
                _timerHot.Enabled = true;
                // One tick per second matches the even/odd-second test in OnDrawItem, so a hot tab
                // changes appearance about once per tick.
                _timerHot.Interval = 1000;
                _timerHot.Tick += timerHot_Tick;
                DrawMode = TabDrawMode.OwnerDrawFixed;
            }
        }

        readonly ToolStripItem _miHide;
        readonly ToolStripItem _miUndock;
        readonly ToolStripItem _miLeft;
        readonly ToolStripItem _miRight;
        readonly ToolStripItem _miRename;

        void UpdateMenuItemsText(System.Globalization.CultureInfo culture = null) {
            _miHide.Text = Resources.Localize("Close");
            _miUndock.Text = Resources.Localize("Undock");
            _miLeft.Text = Resources.Localize("Move to Left");
            _miRight.Text = Resources.Localize("Move to Right");
            _miRename.Text = Resources.Localize("Rename");
        }

        protected override void OnCreateControl() {
            base.OnCreateControl();

            // Selecting each page in turn shows every page once after the handle exists, so each
            // page's own creation logic runs (such as the text sync in DockTabPage); the original
            // selection is then restored.
            int lastIndex = SelectedIndex;
            for (int i = 0; i < base.TabPages.Count; i++)
                SelectedIndex = i;

            SelectedIndex = lastIndex;
        }

        readonly ContextMenuStrip _cmPage = new ContextMenuStrip();
        readonly Timer _timerHot = new Timer();
        /// <summary>
        /// Records whether UpdateMinSize has already run since creation; see UpdateHeaderText.
        /// </summary>
        bool _updated;

        void cmPage_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
            UpdateMenu();
        }

        void timerHot_Tick(object sender, EventArgs e) {
            Invalidate();
            // The timer keeps running only while some contained DockContainer reports its base
            // panel as hot; BecameHot restarts it.
            _timerHot.Enabled = TabPages.Any(c => { var container = c as DockContainer; return container != null && container.BasePanel.Hot; });
        }

        /// <summary>
        /// Margins and padding are zeroed so the control fills its page. The header, minimum size,
        /// parent header visibility and drop acceptance are then refreshed in that order.
        /// </summary>
        public void AddPage(Control control) {
            control.Padding = new Padding(0);
            control.Margin = new Padding(0);

            var tp = new DockTabPage(){Contained = control};
            base.TabPages.Add(tp);

            control.Visible = true;
            UpdateHeaderText();
            UpdateMinSize();
            DockContainer?.UpdateHeaderVisibility();
            UpdateAllowDrop();
        }

        /// <summary>
        /// The control accepts drops if any contained control, any contained DockContainer, or any
        /// such container's base panel accepts them; with no pages it stays false.
        /// </summary>
        void UpdateAllowDrop() {
            bool allowDrop = false;
            foreach (var control in TabPages) {
                allowDrop = allowDrop || control.AllowDrop;
                var container = control as DockContainer;
                if (container != null) allowDrop = allowDrop || container.AllowDrop || (container.BasePanel != null && container.BasePanel.AllowDrop);
            }
            AllowDrop = allowDrop;
        }

        /// <summary>
        /// Dragging over a tab header switches to that tab and takes the effect from its panel when
        /// the panel implements IManualDropView. Anywhere else, including the page body, the effect
        /// is None.
        /// </summary>
        protected override void OnDragOver(DragEventArgs drgevent) {
            Point pt = PointToClient(new Point(drgevent.X, drgevent.Y));
            DockTabPage tp = GetTabPageAt(pt);
            if (tp != null) {
                IManualDropView view = (tp.Contained as DockContainer)?.BasePanel as IManualDropView;
                drgevent.Effect = view != null ? view.GetAllowedDropEffects(drgevent) : DragDropEffects.None;
                if (tp != SelectedTab) SelectedTab = tp;
            }
            else {
                drgevent.Effect = DragDropEffects.None;
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent) {
            Point pt = PointToClient(new Point(drgevent.X, drgevent.Y));
            DockTabPage tp = GetTabPageAt(pt);
            if (tp != null) {
                IManualDropView view = (tp.Contained as DockContainer)?.BasePanel as IManualDropView;
                // The view receives a copy of the event with both coordinates set to -1 instead of
                // the screen position.
                var args = new DragEventArgs(
                    drgevent.Data,
                    drgevent.KeyState,
                    -1,
                    -1,
                    drgevent.AllowedEffect,
                    drgevent.Effect);
                if (view != null)
                    view.DoManualDrop(args);
            }
            // The base handler runs whether or not a tab was hit.
            base.OnDragDrop(drgevent);
        }

        public DockTabContainer DockContainer {
            get { return Parent as DockTabContainer; }
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            // A left press starts dragging the selected page's contained control from the press
            // point in screen coordinates, but only when DockManager allows dragging.
            if ( DockManager.Instance.AllowDrag && e.Button == MouseButtons.Left) {
                Point p = PointToScreen(new Point(e.X, e.Y));
                DockManager.Instance.StartDragging((SelectedTab as DockTabPage).Contained, p.X, p.Y);
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e) {
            var tp = base.TabPages[e.Index] as DockTabPage;
            bool hot = tp.Hot;
            Rectangle r = e.Bounds;
            // Moves the drawn tab up and left by 3 pixels and enlarges it by the same amount.
            // Example: bounds (10,5,80,20) become (7,2,83,23).
            r.Offset(-3, -3);
            r.Width += 3;
            r.Height += 3;

            try {
                // A tab is drawn selected if it is the selected tab, or if it is hot and the
                // current UTC second is even. Example: a hot background tab draws selected at
                // second 14 and normal at second 15.
                TabItemState state = ((e.State & DrawItemState.Selected) == 0 && (!hot || DateTime.UtcNow.Second % 2 != 0)) ? TabItemState.Normal : TabItemState.Selected;
                TabRenderer.DrawTabItem(e.Graphics, r, tp.Text, e.Font, false, state);
            }
            catch {
                TextRenderer.DrawText(e.Graphics, tp.Text, e.Font, r, Control.DefaultForeColor);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e) {
            base.OnMouseClick(e);

            if (e.Button == MouseButtons.Right) {
                _cmPage.Show(this, e.Location);
            }
        }

        /// <summary>
        /// Changing the selection updates the header, refreshes the hidden menus for the new
        /// control, focuses its panel and stops the blink timer.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e) {
            base.OnSelectedIndexChanged(e);

            UpdateHeaderText();
            var page = SelectedTab as DockTabPage;
            if (page != null) {
                ViewManager.Manager.UpdateHiddenMenus(page.Contained, false);
                page.BasePanel?.Focus();
            }
            _timerHot.Enabled = false;
        }

        /// <summary>
        /// Copies the selected page's panel HeaderText, or the page Text when there is no panel,
        /// into the parent container's Text. It needs a DockTabContainer parent whenever a
        /// DockTabPage is selected.
        /// </summary>
        public void UpdateHeaderText() {
            var page = SelectedTab as DockTabPage;
            if (page != null) {
                if (page.BasePanel != null) {
                    DockContainer.Text = page.BasePanel.HeaderText;
                }
                else
                    DockContainer.Text = page.Text;

                // The first call after creation also runs UpdateMinSize once. A call made before
                // creation clears the flag, so the next call after creation runs UpdateMinSize
                // again.
                if (Created) {
                    if (!_updated) {
                        UpdateMinSize();
                        _updated = true;
                    }
                }
                else
                    _updated = false;
            }
        }

        /// <summary>
        /// UpdateMenu disables this item on the first tab, so SelectedIndex - 1 is in range; the
        /// moved content stays selected.
        /// </summary>
        void Menu_MoveLeft(object sender, EventArgs e) {
            Swap(SelectedTab, base.TabPages[SelectedIndex - 1]);
            SelectedIndex -= 1;
        }

        void Menu_MoveRight(object sender, EventArgs e) {
            Swap(SelectedTab, base.TabPages[SelectedIndex + 1]);
            SelectedIndex += 1;
        }

        void Menu_Undock(object sender, EventArgs e) {
            DockManager.Instance.Undock(SelectedTab, false);
            UpdateAllowDrop();
        }

        /// <summary>
        /// Steps run in order: the panel may cancel through OnClosing, then the page is undocked,
        /// then the panel is closed and drop acceptance recalculated. Pages without a BasePanel are
        /// left alone.
        /// </summary>
        void Menu_Hide(object sender, EventArgs e) {
            var cancel=new CancelEventArgs();
            var page = SelectedTab as DockTabPage;
            var basePanel = page?.BasePanel;
            if (basePanel == null) return;
            basePanel.OnClosing(cancel);
            if (cancel.Cancel) return;
            DockManager.Instance.Undock(SelectedTab, true);
            basePanel.Close(true);
            UpdateAllowDrop();
        }

        void Menu_Rename(object sender, EventArgs e) {
            var page = SelectedTab as DockTabPage;
            if (page != null && page.BasePanel != null && page.BasePanel.AllowTabHeaderRename) {
                // A true result from OnTabHeaderRenaming ends the rename before the input box
                // opens; an empty or null input leaves the header unchanged.
                if(page.BasePanel.OnTabHeaderRenaming(page.BasePanel.CustomTabHeaderForRename)) return;
                string rename = InputBox.ExecuteLocalized("Rename tab header", "Text", page.BasePanel.CustomTabHeaderForRename);
                if (!string.IsNullOrEmpty(rename)) {
                    page.BasePanel.OnTabHeaderRenamed(rename);
                    // The new name goes into both the panel's TabHeader and the page Text.
                    page.Text= page.BasePanel.TabHeader = rename;
                }
            }
        }

        bool AllowRename {
            get {
                var page = SelectedTab as DockTabPage;
                return page != null && page.BasePanel != null && page.BasePanel.AllowTabHeaderRename;
            }
        }

        class DockSiteTab : DockSiteTabBase {
            public DockSiteTab(DockTabControl owner) : base(owner) {
            }

            /// <summary>
            /// A control whose parent is already one of this control's children is refused, so a
            /// page's content cannot be docked onto its own tab control.
            /// </summary>
            public override bool IsAllowable(Control dp) {
                return base.IsAllowable(dp) && _Owner.Controls.IndexOf(dp.Parent) == -1;
            }

            public override Rectangle SensitiveRectangle {
                get {
                    // The sensitive area is the bottom strip, DockWidth tall. Example: a height of
                    // 300 with DockWidth 20 moves Y down by 280 and sets the height to 20.
                    Rectangle rect = ClientRectangle;
                    rect.Y += rect.Height - DockWidth;
                    rect.Height = DockWidth;
                    return rect;
                }
            }
        }

        /// <summary>
        /// Exchanges the first child control and the text of two pages, not the pages themselves.
        /// Both controls are detached before they are reparented, so neither page holds two
        /// children at once. Each page needs at least one child.
        /// </summary>
        void Swap(TabPage one, TabPage two) {
            string textOne = one.Text;
            string textTwo = two.Text;
            Control controlOne = one.Controls[0];
            Control controlTwo = two.Controls[0];
            controlOne.Parent = null;
            controlTwo.Parent = null;
            controlOne.Parent = two;
            controlTwo.Parent = one;
            one.Text = textTwo;
            two.Text = textOne;
        }

        /// <summary>
        /// Runs as the menu opens: it selects the tab under the cursor, then enables items by that
        /// tab's position. Example: with three tabs, right-clicking the first enables Close, Undock
        /// and Move to Right, and disables Move to Left. Outside any tab, every item is disabled
        /// and Rename is hidden.
        /// </summary>
        void UpdateMenu() {
            bool found = false;
            for (int i = 0; i < base.TabPages.Count; i++) {
                found = (RectangleToScreen(GetTabRect(i)).Contains(Control.MousePosition));
                if (found) {
                    SelectedIndex = i;
                    break;
                }
            }
            _miHide.Enabled = _miUndock.Enabled = found;
            _miLeft.Enabled = found && SelectedIndex > 0;
            _miRight.Enabled = found && SelectedIndex < base.TabPages.Count - 1;
            _miRename.Visible = found && AllowRename;
        }

        public Control SelectedControl {
            get { return (SelectedTab as DockTabPage)?.Contained; }
        }

        /// <summary>
        /// Hides the base TabPages and yields the contained controls of the DockTabPage pages,
        /// which is why code here uses base.TabPages to reach the pages themselves.
        /// </summary>
        public IEnumerable<Control> TabPages {
            get {
                return base.TabPages.OfType<DockTabPage>().Where(page => page != null).Select(page => page.Contained).Where(control => control != null);
            }
        }

        public int PageCount {
            get { return TabCount; }
        }

        /// <summary>
        /// Takes client coordinates and returns the first page whose tab header contains the point,
        /// or null.
        /// </summary>
        public DockTabPage GetTabPageAt(Point pt) {
            DockTabPage ret = null;
            for (int i = 0; i < base.TabPages.Count; i++) {
                if (GetTabRect(i).Contains(pt)) {
                    ret = (DockTabPage)base.TabPages[i];
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// The minimum size is the largest child minimum width and height plus borders and the tab
        /// strip. Example: children of 200x100 and 150x180 give 200x180; with 1-pixel borders and a
        /// 20-pixel tab this becomes 202x207. With no selected control MinimumSize is left as is,
        /// but propagation still runs.
        /// </summary>
        public void UpdateMinSize() {
            Size min = new Size(0, 0);
            foreach (var control in TabPages) {
                min.Width = Math.Max(min.Width, control?.MinimumSize.Width ?? 0);
                min.Height = Math.Max(min.Height, control?.MinimumSize.Height ?? 0);
            }
            // Reading Handle forces the handle to exist, so GetTabRect returns real tab heights.
            var dummy = Handle;
            if (SelectedControl != null) {
                min.Width += SystemInformation.BorderSize.Width * 2;
                min.Height += (SystemInformation.BorderSize.Height * 2 + 5 + GetTabRect(0).Height);
                MinimumSize = min;
            }
            BRIRETO.WinForms.Docking.DockContainer.PropagateMinSize(this);
        }

        /// <summary>
        /// Restarts the blink timer when a page becomes hot.
        /// </summary>
        internal void BecameHot() {
            _timerHot.Enabled = true;
        }
        
        #region Component Designer generated code

        protected override void Dispose(bool disposing) {
            // The timer and the context menu belong to this control and are disposed with it.
            if (disposing) {
                _timerHot.Dispose();
                _cmPage.Dispose();
            }
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DockTabControl));
            this.SuspendLayout();

            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components=null;

        #endregion

        /// <summary>
        /// These explicit interface members forward to the TabControl members of the same name.
        /// </summary>
        int ITabbedControl.SelectedIndex {
            get { return SelectedIndex; }
            set { SelectedIndex = value; }
        }
        Size ITabbedControl.Size {
            get {
                return Size;
            }
        }
        public DockSiteList DockSites { get; } = new DockSiteList();

        System.Drawing.Rectangle IDockingContainer.ClientRectangle {
            get {
                return this.ClientRectangle;
            }
        }
    }
}
