/*
 * Runs drag-and-drop docking for the application through one shared instance. A drag begins with a
 * StartDragging call, which records the dragged control or floating DockForm, its screen frame and
 * the grab offset. While the left button is down, a 10 ms timer calls Move to shift the frame,
 * look up a DockSite under the pointer and redraw a transparent highlight window; after a 250 ms
 * pause it opens a DockSiteForm over the hovered container. On release the timer calls Stop, which
 * detaches the item and docks, floats or hides it, tidies emptied tab and chain controls, and
 * clears the drag state.
 */
namespace BRIRETO.WinForms.Docking
{
    using BRIRETO.WinForms.SPHeader;
    using System;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    public class DockManager
    {
        /// <summary>
        /// Fixed at TabOnly. WillDocking considers non-Tab sites only when this equals the enum's
        /// default value, and Move stops following the pointer when it is NoDynamic.
        /// </summary>
        private readonly DockCompatibility Compatibility = DockCompatibility.TabOnly;
        /// <summary>
        /// Set by StartDragging(Control) and cleared at the end of Stop. When non-null, WillDocking
        /// and Stop treat it as the dragged item ahead of CurrentDraggingForm.
        /// </summary>
        internal Control CurrentDragging;
        /// <summary>
        /// Set by StartDragging(DockForm). While it is non-null and no site is under the pointer,
        /// the form itself moves with the frame.
        /// </summary>
        internal DockForm CurrentDraggingForm;
        private DockSiteForm _currentDockForm;
        private DockSite _currentDockSite;
        /// <summary>
        /// Screen rectangle the highlight shows: either the moved original frame, or a site's
        /// preview rectangle once CurrentDockSite is set.
        /// </summary>
        private Rectangle _dragFrame;
        private static readonly DockManager _instance = new DockManager();
        /// <summary>
        /// Throttles timer work so Move runs only after more than 10 ms have passed.
        /// _lastPointHover and _lastHoverStarted track how long the mouse has rested on one point.
        /// </summary>
        private DateTime _lastCheck;
        private DateTime _lastHoverStarted = DateTime.Now;
        private Point _lastPointHover = new Point(0, 0);
        /// <summary>
        /// Screen bounds captured at drag start. Move restores the frame's size from it and
        /// measures the 15-pixel dead zone from its location.
        /// </summary>
        private Rectangle _origFrame;
        /// <summary>
        /// Offset from the frame's top-left corner to the grab point, so the frame keeps that
        /// offset while following the mouse.
        /// </summary>
        private Point _relative = new Point(0);
        private Timer _timer = new Timer();
        /// <summary>
        /// Created on first need, then reused by showing and hiding it.
        /// </summary>
        private TransparentWindow _twDragFrame;

        /// <summary>
        /// With a zero parent handle, EnumChildWindows enumerates top-level windows;
        /// GetFormFromPoint uses this to find the window under the pointer.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling=true)]
        public static extern bool EnumChildWindows(IntPtr hwndParent, EnumWindowCallback lpEnumFunc, IntPtr lParam);
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        private static extern bool GetWindowRect(IntPtr hWnd, ref NativeWindowCommon.RECT rect);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool IsWindowVisible(IntPtr hWnd);

        /// <summary>
        /// Private, so Instance is the only object. The timer starts here and keeps ticking; all
        /// drag tracking happens in timer_Tick.
        /// </summary>
        private DockManager()
        {
            this._timer.Tick += new EventHandler(this.timer_Tick);
            this._timer.Interval = 10;
            this._timer.Enabled = true;
            this.AllowDrag = true;
        }

        ~DockManager()
        {
            this._timer.Dispose();
            this._timer = null;
        }

        /// <summary>
        /// Replaces CurrentDockSite with whatever WillDocking finds at the screen point, null
        /// included. Through the property setter, a found site also swaps the drag frame for its
        /// preview rectangle.
        /// </summary>
        private void CheckDocking(Point pos)
        {
            this.CurrentDockSite = this.WillDocking(pos);
        }

        /// <summary>
        /// Searches depth-first from researchControl, with pos in researchControl's client
        /// coordinates. The child under pos is tested first if it is an IDockingContainer. The
        /// search then descends into that child with pos shifted by the child's Left and Top, so
        /// outer containers win over inner ones. Returns null when nothing matches.
        /// </summary>
        private DockSite WillDocking(Point pos, Control researchControl)
        {
            Control childAtPoint = researchControl.GetChildAtPoint(pos);
            if (childAtPoint is IDockingContainer)
            {
                foreach (DockSite site in (childAtPoint as IDockingContainer).DockSites)
                {
                    // Sites pass this filter when Compatibility is the enum's default value;
                    // otherwise only Tab sites pass.
                    if ((this.Compatibility == default(DockCompatibility)) || (site.Place == DockPlace.Tab))
                    {
                        // A dragged control takes precedence; the floating form is tested only
                        // when no control is being dragged.
                        if (this.CurrentDragging != null)
                        {
                            if (site.isOver(this.CurrentDragging, pos.X, pos.Y))
                            {
                                return site;
                            }
                        }
                        else if (site.isOver(this.CurrentDraggingForm, pos.X, pos.Y))
                        {
                            return site;
                        }
                    }
                }
            }
            if (childAtPoint != null)
            {
                pos.X -= childAtPoint.Left;
                pos.Y -= childAtPoint.Top;
                DockSite found = this.WillDocking(pos, childAtPoint);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Entry point for a screen point. Finds the form under it, other than the one being
        /// dragged, and starts the search in that form's client coordinates; returns null when no
        /// form is found.
        /// </summary>
        private DockSite WillDocking(Point pos)
        {
            Form formFromPoint = this.GetFormFromPoint(this.CurrentDraggingForm, pos);
            if (formFromPoint == null)
            {
                return null;
            }
            return this.WillDocking(formFromPoint.PointToClient(pos), formFromPoint);
        }

        /// <summary>
        /// Decides whether a DockSiteForm should appear over the container under the screen point.
        /// The target is the DockContainer around the BasePanel under the pointer, or the whole tab
        /// control when that container sits in a DockTabPage. With no BasePanel, the target is a
        /// WorkspaceContainer that is a direct child of the form. A container holding something
        /// other than a BasePanel gives no target.
        /// </summary>
        private void CheckDockSiteForm(Point position)
        {
            Form formFromPoint = this.GetFormFromPoint(this.CurrentDraggingForm, position);
            if (formFromPoint != null)
            {
                Point point = formFromPoint.PointToClient(position);
                Control control = this.GetBasePanelAtPoint(formFromPoint, point);
                Control parent;
                if (control == null)
                {
                    parent = formFromPoint.GetChildAtPoint(point) as WorkspaceContainer;
                }
                else
                {
                    parent = control;
                    while ((parent != null) && !(parent is DockContainer))
                    {
                        parent = parent.Parent;
                    }
                    DockContainer container = parent as DockContainer;
                    if ((container != null) && !(container.Contained is BasePanel))
                    {
                        parent = null;
                    }
                    else if ((container != null) && (container.Parent is DockTabPage))
                    {
                        parent = (container.Parent as DockTabPage).TabControl;
                    }
                }
                if (parent != null)
                {
                    // A DockSiteForm already open for the same target is kept; one open for
                    // another target is closed before a new one is made.
                    if (this._currentDockForm != null)
                    {
                        if (this._currentDockForm.DockContainer == parent)
                        {
                            return;
                        }
                        this.HideDockSiteForm();
                    }
                    // No DockSiteForm is shown over the form being dragged, nor over the dragged
                    // control itself unless that control sits in a TabPage.
                    if ((this.CurrentDraggingForm != parent.FindForm()) && ((this.CurrentDragging != parent) || (this.CurrentDragging.Parent is TabPage)))
                    {
                        this._currentDockForm = new DockSiteForm(parent);
                        this._currentDockForm.Show();
                    }
                }
                else if ((control == null) || (control.FindForm() != this._currentDockForm))
                {
                    // Reached when there is no target. The DockSiteForm is closed unless the
                    // BasePanel under the pointer belongs to the DockSiteForm itself.
                    this.HideDockSiteForm();
                }
            }
        }

        /// <summary>
        /// Called on each throttled timer tick with the screen mouse position. Over an open
        /// DockSiteForm, the site comes from that form. Elsewhere the frame's top-left is the mouse
        /// position minus _relative: grabbed at 10,5 inside a frame at 100,200 and now at 140,205
        /// gives 130,200. The highlight is redrawn only when the frame actually changed.
        /// </summary>
        internal void Move(Point pos, bool checkDockSiteForm)
        {
            Rectangle rectangle = this._dragFrame;
            bool overDockSiteForm = false;
            if (checkDockSiteForm && (this._currentDockForm != null))
            {
                Rectangle bounds = this._currentDockForm.Bounds;
                if (bounds.Contains(pos))
                {
                    this.CurrentDockSite = this._currentDockForm.FindDockSite(pos);
                    overDockSiteForm = true;
                }
            }
            if (!overDockSiteForm)
            {
                if (this.Compatibility == DockCompatibility.NoDynamic)
                {
                    return;
                }
                int x = pos.X - this._relative.X;
                int y = pos.Y - this._relative.Y;
                // Nothing to do when the computed position equals the frame's current one.
                if ((this._dragFrame.X == x) && (this._dragFrame.Y == y))
                {
                    return;
                }
                // The size goes back to the original because an earlier preview rectangle may have
                // replaced it.
                this._dragFrame.Width = this._origFrame.Width;
                this._dragFrame.Height = this._origFrame.Height;
                // Dead zone: within 15 pixels of the start on both axes, the frame stays in its
                // original place and no site is looked up. For example, with a start X of 100, x
                // 110 stays put while x 120 moves. Beyond the dead zone, CheckDocking may replace
                // the frame with a site's preview.
                if ((Math.Abs(x - this._origFrame.X) > 15) || (Math.Abs(y - this._origFrame.Y) > 15))
                {
                    this._dragFrame.X = x;
                    this._dragFrame.Y = y;
                    this.CheckDocking(pos);
                }
                else
                {
                    this._dragFrame.Location = this._origFrame.Location;
                }
            }
            if (this._dragFrame != rectangle)
            {
                this.MoveHighlightWindow();
            }
        }

        /// <summary>
        /// With a floating form and no site in view, the form itself follows the frame and the
        /// overlay hides. Otherwise the transparent overlay is placed on the frame, whether that is
        /// the moved outline or a site preview.
        /// </summary>
        private void MoveHighlightWindow()
        {
            if ((this.CurrentDraggingForm != null) && (this.CurrentDockSite == null))
            {
                this.CurrentDraggingForm.Location = this._dragFrame.Location;
                if (this._twDragFrame != null)
                {
                    this._twDragFrame.Visible = false;
                }
            }
            else
            {
                if (this._twDragFrame == null)
                {
                    this._twDragFrame = new TransparentWindow();
                    this._twDragFrame.Bounds = this._dragFrame;
                    this._twDragFrame.Show(null);
                }
                else
                {
                    this._twDragFrame.Visible = true;
                }
                this._twDragFrame.Bounds = this._dragFrame;
                this._twDragFrame.Counter++;
                // Keeps the DockSiteForm visible above the overlay.
                if (this._currentDockForm != null)
                {
                    this._currentDockForm.BringToFront();
                }
            }
        }

        /// <summary>
        /// Dragging a tab page drags the control it contains.
        /// </summary>
        public void StartDragging(DockTabPage page, int x, int y)
        {
            this.StartDragging(page.Contained, x, y);
        }

        /// <summary>
        /// A floating form's Bounds are already in screen coordinates, so both frames copy them
        /// directly. A repeat call for the form already being dragged is ignored, which keeps the
        /// first grab offset.
        /// </summary>
        public void StartDragging(DockForm form, int x, int y)
        {
            if (this.AllowDrag && (form != null) && (this.CurrentDraggingForm != form))
            {
                this.CurrentDraggingForm = form;
                this._dragFrame = this.CurrentDraggingForm.Bounds;
                this._origFrame = this.CurrentDraggingForm.Bounds;
                Point point = new Point(this._dragFrame.X, this._dragFrame.Y);
                this._dragFrame.Location = point;
                this._origFrame.Location = point;
                this._relative.X = x - point.X;
                this._relative.Y = y - point.Y;
            }
        }

        /// <summary>
        /// Bounds supply the size, but the location is replaced by the screen position of the
        /// panel's client origin, so both frames are in screen coordinates like the mouse. Unlike
        /// the form overload, this one restarts the drag even for the same panel.
        /// </summary>
        public void StartDragging(Control panel, int x, int y)
        {
            if (this.AllowDrag && (panel != null))
            {
                this.CurrentDragging = panel;
                this._dragFrame = panel.Bounds;
                this._origFrame = panel.Bounds;
                Point p = new Point(this._dragFrame.X, this._dragFrame.Y);
                p = panel.PointToScreen(Point.Empty);
                this._dragFrame.X = p.X;
                this._dragFrame.Y = p.Y;
                this._origFrame.X = p.X;
                this._origFrame.Y = p.Y;
                this._relative.X = x - p.X;
                this._relative.Y = y - p.Y;
            }
        }

        /// <summary>
        /// Ends a drag at a screen point. It acts only when something is dragged and at least one
        /// holds: the frame left the 15-pixel dead zone, forceUndock is set, or the frame size
        /// changed because a site preview replaced it. A release inside the dead zone just clears
        /// the drag state. forceUndock skips the WillDocking search, and andHide hides a dragged
        /// control instead of floating it.
        /// </summary>
        public void Stop(Point pos, bool forceUndock, bool andHide)
        {
            try
            {
                DockSite site;
                if (((this.CurrentDragging != null) || (this.CurrentDraggingForm != null)) && ((((Math.Abs(this._origFrame.X - this._dragFrame.X) > 15) || (Math.Abs(this._origFrame.Y - this._dragFrame.Y) > 15)) | forceUndock) || ((this._origFrame.Width != this._dragFrame.Width) || (this._origFrame.Height != this._dragFrame.Height))))
                {
                    // A release over the DockSiteForm uses that form's site; anywhere else the
                    // site search runs again at the release point.
                    if (this._currentDockForm != null)
                    {
                        Rectangle bounds = this._currentDockForm.Bounds;
                        if (bounds.Contains(pos))
                        {
                            site = this._currentDockForm.FindDockSite(pos);
                        }
                        else
                        {
                            site = forceUndock ? null : this.WillDocking(pos);
                        }
                    }
                    else
                    {
                        site = forceUndock ? null : this.WillDocking(pos);
                    }
                    DockTabControl tabControl = null;
                    DockChainControl chainControl = null;
                    // With andHide, a control inside a chain control is taken out of it first; the
                    // chain is tidied after docking.
                    if ((this.CurrentDragging != null) && (this.CurrentDragging.Parent is DockChainControl) && andHide)
                    {
                        chainControl = (DockChainControl) this.CurrentDragging.Parent;
                        this.CurrentDragging.Parent = null;
                    }
                    // The dragged control is detached from its current place before docking. A tab
                    // page is removed from its tab control; otherwise UndockRaw collapses the
                    // enclosing split so the sibling takes its place.
                    if ((this.CurrentDragging != null) && (this.CurrentDragging.Parent is DockTabPage))
                    {
                        DockTabPage parent = (DockTabPage) this.CurrentDragging.Parent;
                        tabControl = (DockTabControl) parent.Parent;
                        tabControl.Controls.Remove(parent);
                        this.CurrentDragging.Parent = null;
                    }
                    else if (this.CurrentDragging != null)
                    {
                        this.UndockRaw(this.CurrentDragging);
                    }
                    // No site: a dragged control is hidden, or put in a new floating DockForm
                    // owned by the main form at the frame position. A dragged floating form simply
                    // takes the frame as its bounds.
                    if (site == null)
                    {
                        if (this.CurrentDragging != null)
                        {
                            if (andHide)
                            {
                                this.Hide(this.CurrentDragging);
                            }
                            else
                            {
                                DockForm form = new DockForm();
                                this.CurrentDragging.Location = new Point(this._dragFrame.X, this._dragFrame.Y);
                                form.Owner = ViewManager.Manager.MainForm;
                                form.Contained = this.CurrentDragging;
                                form.Show();
                                ViewManager.Manager.UpdateHiddenMenus(this.CurrentDragging, true);
                            }
                        }
                        else if (this.CurrentDraggingForm != null)
                        {
                            this.CurrentDraggingForm.Bounds = this._dragFrame;
                        }
                    }
                    else if (this.CurrentDraggingForm != null)
                    {
                        // The contained control is read before DoDock closes the form, so the menu
                        // update still receives it.
                        Control contained = this.CurrentDraggingForm.Contained;
                        site.DoDock(this.CurrentDraggingForm);
                        ViewManager.Manager.UpdateHiddenMenus(contained, true);
                    }
                    else
                    {
                        site.DoDock(this.CurrentDragging);
                        ViewManager.Manager.UpdateHiddenMenus(this.CurrentDragging, true);
                    }
                    // Tidies the tab control the page came from. With no pages left, it is
                    // undocked. With one page left, that page moves to the tab control's
                    // grandparent and the tab control's parent is detached.
                    if (tabControl != null)
                    {
                        if (tabControl.PageCount == 0)
                        {
                            this.UndockRaw(tabControl);
                        }
                        else if (tabControl.PageCount == 1)
                        {
                            foreach (Control page in tabControl.TabPages)
                            {
                                Control parent = tabControl.Parent.Parent;
                                page.Parent = parent;
                                tabControl.Parent.Parent = null;
                                break;
                            }
                        }
                    }
                    // A chain control left with one page is dissolved the same way, and its parent
                    // is disposed.
                    if ((chainControl != null) && (chainControl.PageCount == 1))
                    {
                        foreach (Control page in chainControl.TabPages)
                        {
                            Control grandParent = chainControl.Parent.Parent;
                            chainControl.Parent.Parent = null;
                            page.Parent = grandParent;
                            chainControl.Parent.Dispose();
                            break;
                        }
                    }
                }
            }
            finally
            {
                // Runs even when docking throws: the DockSiteForm is closed, the form now holding
                // a dragged control is selected, and the drag state is cleared so the next
                // StartDragging starts fresh.
                this.HideDockSiteForm();
                if (this.CurrentDragging != null)
                {
                    Form form = this.CurrentDragging.FindForm();
                    if (form != null)
                    {
                        form.Select();
                    }
                }
                this.CurrentDragging = null;
                this.CurrentDraggingForm = null;
            }
        }

        /// <summary>
        /// Programmatic undock. AllowDrag is forced on so StartDragging accepts the control; a drag
        /// starts at 0,0 and Stop runs at once with forceUndock, so the control goes into a new
        /// DockForm or, with andHide, is hidden. The control is captured before Stop clears
        /// CurrentDragging, and the form now holding it is returned. AllowDrag is restored and
        /// menus are updated in finally.
        /// </summary>
        public Form Undock(Control ctrl, bool andHide)
        {
            bool allowDrag = this.AllowDrag;
            this.AllowDrag = true;
            try
            {
                if (ctrl is DockTabPage)
                {
                    this.StartDragging(ctrl as DockTabPage, 0, 0);
                }
                else
                {
                    this.StartDragging(ctrl, 0, 0);
                }
                Control currentDragging = this.CurrentDragging;
                this.Stop(Control.MousePosition, true, andHide);
                return currentDragging.FindForm();
            }
            finally
            {
                this.AllowDrag = allowDrag;
                ViewManager.Manager.UpdateHiddenMenus(ctrl, true);
            }
        }

        /// <summary>
        /// Returns the form of this application under the screen point, skipping the excluded form,
        /// transparent overlays and DockSiteForms. On Windows the callback stops at the first
        /// visible top-level window whose rectangle contains the point, with left and top inclusive
        /// and right and bottom exclusive. If that window is not a form of this application, the
        /// result is null. A skipped form resets the result and enumeration continues.
        /// </summary>
        private Form GetFormFromPoint(Form except, Point pnt)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                // No window enumeration outside Windows: the open forms, last opened on top.
                for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                {
                    Form form = Application.OpenForms[i];
                    if (form.Visible && form != except && !(form is TransparentWindow) && !(form is DockSiteForm) && form.Bounds.Contains(pnt))
                        return form;
                }
                return null;
            }
            Form result = null;
            EnumChildWindows(IntPtr.Zero, delegate(IntPtr hwnd, IntPtr lParam)
            {
                if (IsWindowVisible(hwnd))
                {
                    NativeWindowCommon.RECT rect = new NativeWindowCommon.RECT();
                    GetWindowRect(hwnd, ref rect);
                    if ((((rect.left <= pnt.X) && (pnt.X < rect.right)) && (rect.top <= pnt.Y)) && (pnt.Y < rect.bottom))
                    {
                        result = Control.FromHandle(hwnd) as Form;
                        if (result != null)
                        {

                            if ((result == except) || (result is TransparentWindow) || (result is DockSiteForm))
                            {
                                result = null;
                                return true;
                            }
                        }
                        return false;
                    }
                }
                return true;
            }, IntPtr.Zero);
            return result;
        }

        /// <summary>
        /// Descends from parent to the first BasePanel under the point, shifting the point into
        /// each child's coordinates. A DockTabContainer contributes its selected control regardless
        /// of the point. Returns null when the chain reaches no child.
        /// </summary>
        private Control GetBasePanelAtPoint(Control parent, Point position)
        {
            Control childAtPoint;
            if (parent is DockTabContainer)
            {
                childAtPoint = (parent as DockTabContainer).SelectedControl;
            }
            else
            {
                childAtPoint = parent.GetChildAtPoint(position);
            }
            if ((childAtPoint == null) || (childAtPoint is BasePanel))
            {
                return childAtPoint;
            }
            position.X -= childAtPoint.Left;
            position.Y -= childAtPoint.Top;
            return this.GetBasePanelAtPoint(childAtPoint, position);
        }

        private void HideDockSiteForm()
        {
            if (this._currentDockForm != null)
            {
                this._currentDockForm.Close();
                this._currentDockForm = null;
            }
        }

        /// <summary>
        /// Detaches the control, and closes its floating DockForm if that leaves the form empty.
        /// </summary>
        private void Hide(Control currentDragging)
        {
            DockForm form = currentDragging.FindForm() as DockForm;
            currentDragging.Parent = null;
            if ((form != null) && (form.Contained == null))
            {
                form.Close();
            }
        }

        /// <summary>
        /// Removes ctrl from the split container around it and puts the other side in the split's
        /// place with the split's Dock style. For example, undocking One from a Left-docked split
        /// leaves Two docked Left in the split's former parent. A control outside any split is left
        /// as it is.
        /// </summary>
        internal void UndockRaw(Control ctrl)
        {
            Split.SplitContainer bl = Split.SplitContainerBase.GetParentSplitContainer(ctrl);
            if (bl != null)
            {
                Control one = bl.One;
                if (one == ctrl)
                {
                    one = bl.Two;
                }
                DockStyle dock = bl.Dock;
                ctrl.Parent = null;
                Control parent = bl.Parent;
                bl.Parent = null;
                if (one != null)
                {
                    one.Parent = parent;
                    one.Dock = dock;
                }
            }
        }

        /// <summary>
        /// Drives the drag. Nothing happens while AllowDrag is off or the current cursor is set and
        /// differs from Cursors.Default. With no drag, the overlay is hidden. While the left button
        /// is held, Move runs at most about every 10 ms, and once the mouse rests for over 250 ms
        /// outside the dead zone, CheckDockSiteForm runs. Releasing the button ends the drag
        /// through Stop.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (this.AllowDrag)
            {
               var aor = Cursor.Current;
                if (aor == null || aor.Handle == Cursors.Default.Handle)
                {
                    if ((this.CurrentDragging == null) && (this.CurrentDraggingForm == null))
                    {
                        if (this._twDragFrame != null)
                        {
                            this._twDragFrame.Visible = false;
                        }
                    }
                    else if (MouseButtons.Left == Control.MouseButtons)
                    {
                        if ((DateTime.Now - this._lastCheck).TotalMilliseconds > 10.0)
                        {
                            this._lastCheck = DateTime.Now;
                            this.Move(Control.MousePosition, true);
                            if (this._lastPointHover != Control.MousePosition)
                            {
                                this._lastPointHover = Control.MousePosition;
                                this._lastHoverStarted = DateTime.Now;
                            }
                            else if (((DateTime.Now - this._lastHoverStarted).TotalMilliseconds > 250.0) && ((Math.Abs(this._origFrame.X - this._dragFrame.X) > 15) || (Math.Abs(this._origFrame.Y - this._dragFrame.Y) > 15)))
                            {
                                this.CheckDockSiteForm(Control.MousePosition);
                            }
                        }
                    }
                    else
                    {
                        this.Stop(Control.MousePosition, false, false);
                    }
                }
            }
        }

        public bool AllowDrag { get; set; }

        /// <summary>
        /// Setting a non-null site swaps the drag frame for its preview rectangle; setting null
        /// leaves the frame as it is.
        /// </summary>
        private DockSite CurrentDockSite
        {
            get
            {
                return this._currentDockSite;
            }
            set
            {
                this._currentDockSite = value;
                if (this._currentDockSite != null)
                {
                    this._dragFrame = this._currentDockSite.PreviewRectangle;
                }
            }
        }

        public static DockManager Instance
        {
            get
            {
                return _instance;
            }
        }

        public delegate bool EnumWindowCallback(IntPtr hwnd, IntPtr lParam);
    }
}
