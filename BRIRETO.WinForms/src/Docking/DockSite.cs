/*
 * Describes one drop target on an owner control. The owner must be an IDockingContainer, since the
 * client area comes from that interface. For an edge place, the target is a strip DockWidth pixels
 * thick along that edge; DockManager tests the pointer against it with isOver and shows
 * PreviewRectangle while hovering. DoDock then wraps the owner and the dropped control in a new
 * split panel, or docks a floating form's content and closes the form.
 */
namespace BRIRETO.WinForms.Docking
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class DockSite
    {
        /// <summary>
        /// Default strip thickness; the edge preview grows to at most ten times this value.
        /// </summary>
        internal const int StandardDockWidth = 15;
        internal Control _Owner;
        internal DockPlace Place;
        /// <summary>
        /// Passed on as the new split's Ratio, inverted when the dropped panel goes into Panel2.
        /// </summary>
        public double PreferredRatio = 0.5;
        internal int DockWidth = StandardDockWidth;

        public DockSite(Control Owner, DockPlace Place)
        {
            this._Owner = Owner;
            this.Place = Place;
        }

        public DockSite(Control Owner, DockPlace Place, double Ratio, int Width)
        {
            this._Owner = Owner;
            this.Place = Place;
            this.DockWidth = Width;
            this.PreferredRatio = Ratio;
        }

        /// <summary>
        /// True when the strip starts at a non-negative X and the item being dragged may dock here.
        /// </summary>
        public bool Active
        {
            get
            {
                return ((this.SensitiveRectangle.Left > -1) && (((DockManager.Instance.CurrentDragging != null) && this.IsAllowable(DockManager.Instance.CurrentDragging)) || ((DockManager.Instance.CurrentDraggingForm != null) && this.IsAllowable(DockManager.Instance.CurrentDraggingForm))));
            }
        }

        protected Rectangle Bounds
        {
            get
            {
                return this._Owner.Bounds;
            }
        }

        protected Rectangle ClientRectangle
        {
            get
            {
                return this.Container.ClientRectangle;
            }
        }

        protected IDockingContainer Container
        {
            get
            {
                return (this._Owner as IDockingContainer);
            }
        }

        /// <summary>
        /// Tab maps to Fill; any place outside the switch gives None.
        /// </summary>
        public DockStyle DockStyle
        {
            get
            {
                switch (this.Place)
                {
                    case DockPlace.Left:
                        return DockStyle.Left;

                    case DockPlace.Top:
                        return DockStyle.Top;

                    case DockPlace.Right:
                        return DockStyle.Right;

                    case DockPlace.Bottom:
                        return DockStyle.Bottom;

                    case DockPlace.Tab:
                        return DockStyle.Fill;
                }
                return DockStyle.None;
            }
        }

        protected Form Form
        {
            get
            {
                return this._Owner.FindForm();
            }
        }

        /// <summary>
        /// Screen rectangle drawn while hovering. An edge preview is the strip stretched inward to
        /// the smallest of ten strip widths, the client size and half the owner's bounds: DockWidth
        /// 15 and width 400 give min(150, 400, 200) = 150. Right and Bottom previews are shifted
        /// back so they end where the strip ends: a strip at 385 becomes 385 + 15 − 150 = 250. A
        /// Tab preview covers the whole owner.
        /// </summary>
        public virtual Rectangle PreviewRectangle
        {
            get
            {
                Rectangle sensitiveRectangle = this.SensitiveRectangle;
                Rectangle clientRectangle = this.ClientRectangle;
                sensitiveRectangle.Location = this.PointToScreen(sensitiveRectangle.Location);
                switch (this.Place)
                {
                    case DockPlace.Left:
                        sensitiveRectangle.Width = Math.Min(Math.Min(10 * this.DockWidth, clientRectangle.Width), this.Bounds.Width / 2);
                        return sensitiveRectangle;

                    case DockPlace.Top:
                        sensitiveRectangle.Height = Math.Min(Math.Min(10 * this.DockWidth, clientRectangle.Height), this.Bounds.Height / 2);
                        return sensitiveRectangle;

                    case DockPlace.Right:
                        sensitiveRectangle.Width = Math.Min(Math.Min(10 * this.DockWidth, clientRectangle.Width), this.Bounds.Width / 2);
                        sensitiveRectangle.X += this.DockWidth - sensitiveRectangle.Width;
                        return sensitiveRectangle;

                    case DockPlace.Bottom:
                        sensitiveRectangle.Height = Math.Min(Math.Min(10 * this.DockWidth, clientRectangle.Height), this.Bounds.Height / 2);
                        sensitiveRectangle.Y += this.DockWidth - sensitiveRectangle.Height;
                        return sensitiveRectangle;

                    case DockPlace.Tab:
                        sensitiveRectangle = this.ScreenBounds;
                        return sensitiveRectangle;
                }
                return sensitiveRectangle;
            }
        }

        /// <summary>
        /// Client-coordinate strip along the chosen edge; for Tab it is the whole client area.
        /// </summary>
        public virtual Rectangle SensitiveRectangle
        {
            get
            {
                Rectangle clientRectangle = this.ClientRectangle;
                switch (this.Place)
                {
                    case DockPlace.Left:
                        clientRectangle.Width = this.DockWidth;
                        return clientRectangle;

                    case DockPlace.Top:
                        clientRectangle.Height = this.DockWidth;
                        return clientRectangle;

                    case DockPlace.Right:
                        clientRectangle.X = this.ClientRectangle.Right - this.DockWidth;
                        clientRectangle.Width = this.DockWidth;
                        return clientRectangle;

                    case DockPlace.Bottom:
                        clientRectangle.Y = this.ClientRectangle.Bottom - this.DockWidth;
                        clientRectangle.Height = this.DockWidth;
                        return clientRectangle;
                }
                return clientRectangle;
            }
        }

        /// <summary>
        /// Owner bounds converted through its parent, so the owner must have a parent.
        /// </summary>
        protected Rectangle ScreenBounds
        {
            get
            {
                return this._Owner.Parent.RectangleToScreen(this.Bounds);
            }
        }

        /// <summary>
        /// A DockWidth of zero or less turns the site off.
        /// </summary>
        protected bool Visible
        {
            get
            {
                return (this._Owner.Visible && (this.DockWidth > 0));
            }
        }

        /// <summary>
        /// Docks the form's content, then closes the emptied floating form and brings the content's
        /// new form to the front.
        /// </summary>
        public void DoDock(DockForm mf)
        {
            Control contained = mf.Contained;
            this.DoDock(contained);
            mf.Close();
            Form form = contained.FindForm();
            if (form != null)
            {
                form.BringToFront();
            }
        }

        /// <summary>
        /// The owner is taken out of its parent and replaced by a new split that inherits the
        /// owner's Dock style and parent. Left and Right use HSplit, and other places use VSplit.
        /// The dropped panel goes into Panel1 for Left and Top and into Panel2 for Right and
        /// Bottom, with Ratio set to PreferredRatio or 1 − PreferredRatio (0.3 becomes 0.7). Tab
        /// takes the same path as Top. Both controls then fill their split panels.
        /// </summary>
        public virtual void DoDock(Control panel)
        {
            DockStyle dock = this._Owner.Dock;
            Control parent = this._Owner.Parent;
            this._Owner.Dock = DockStyle.None;
            this._Owner.Parent = null;
            if ((this.Place == DockPlace.Left) || (this.Place == DockPlace.Right))
            {
                Split.HSplit splitPanel = new Split.HSplit();
                splitPanel.Dock = dock;
                splitPanel.Parent = parent;
                if (this.Place == DockPlace.Right)
                {
                    splitPanel.Ratio = 1.0 - this.PreferredRatio;
                    splitPanel.Panel1.Controls.Add(this._Owner);
                    splitPanel.Panel2.Controls.Add(panel);
                }
                else
                {
                    splitPanel.Panel1.Controls.Add(panel);
                    splitPanel.Panel2.Controls.Add(this._Owner);
                    splitPanel.Ratio = this.PreferredRatio;
                }
            }
            else
            {
                Split.VSplit splitPanel = new Split.VSplit();
                splitPanel.Dock = dock;
                splitPanel.Parent = parent;
                if (this.Place == DockPlace.Bottom)
                {
                    splitPanel.Ratio = 1.0 - this.PreferredRatio;
                    splitPanel.Panel1.Controls.Add(this._Owner);
                    splitPanel.Panel2.Controls.Add(panel);
                }
                else
                {
                    splitPanel.Panel1.Controls.Add(panel);
                    splitPanel.Panel2.Controls.Add(this._Owner);
                    splitPanel.Ratio = this.PreferredRatio;
                }
            }
            this._Owner.Dock = DockStyle.Fill;
            panel.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Rejects the site when the item may not dock here, or when the strip does not fit inside
        /// the client area, such as a 15-pixel Left strip in a client 10 pixels wide. Otherwise
        /// tests the point against the strip in screen coordinates.
        /// </summary>
        public virtual bool isOver(Control dp, int x, int y)
        {
            if (!this.IsAllowable(dp))
            {
                return false;
            }
            Rectangle sensitiveRectangle = this.SensitiveRectangle;
            if (((sensitiveRectangle.X < 0) || (sensitiveRectangle.Y < 0)) || ((sensitiveRectangle.Width > this.ClientRectangle.Width) || (sensitiveRectangle.Height > this.ClientRectangle.Height)))
            {
                return false;
            }
            sensitiveRectangle.Location = this.PointToScreen(sensitiveRectangle.Location);
            return sensitiveRectangle.Contains(x, y);
        }

        /// <summary>
        /// Refuses to let a control dock onto itself or onto anything inside it, which would place
        /// it in its own subtree.
        /// </summary>
        public virtual bool IsAllowable(Control dp)
        {
            return (this.Visible && !IsParent(dp, this._Owner));
        }

        /// <summary>
        /// True when parent is child itself or any ancestor of child, found by walking up the
        /// Parent chain.
        /// </summary>
        private static bool IsParent(Control parent, Control child)
        {
            if (child != null)
            {
                if (child == parent)
                {
                    return true;
                }
                if (child.Parent == parent)
                {
                    return true;
                }
                return IsParent(parent, child.Parent);
            }
            return false;
        }

        private Point PointToScreen(Point pnt)
        {
            return this._Owner.PointToScreen(pnt);
        }
    }
}
