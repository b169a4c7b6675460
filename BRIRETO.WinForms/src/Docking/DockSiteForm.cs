using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Docking
{
    /// <summary>
    /// The dock buttons shown over a view while another one is dragged above it: one per side and
    /// one in the middle for a tab. Releasing the mouse over a button docks there.
    /// </summary>
    internal class DockSiteForm : Form
    {
        private const int ButtonSize = 28;
        private readonly List<PictureBoxDockSite> _buttons = new List<PictureBoxDockSite>();

        public DockSiteForm(Control target)
        {
            DockContainer = target;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.Magenta;
            TransparencyKey = Color.Magenta;
            var screen = target.Parent != null ? target.Parent.RectangleToScreen(target.Bounds) : target.RectangleToScreen(target.ClientRectangle);
            var size = ButtonSize * 3 + 8;
            Bounds = new Rectangle(screen.Left + (screen.Width - size) / 2, screen.Top + (screen.Height - size) / 2, size, size);

            var sites = new List<DockSite>();
            if (target is IDockingContainer container)
                sites.AddRange(container.DockSites);
            if (target is DockTabControl tabs && tabs.DockContainer != null)
                sites.AddRange(tabs.DockContainer.DockSites.Where(s => s.Place != DockPlace.Tab));
            foreach (var site in sites)
                AddButton(site);
        }

        /// <summary> The control the buttons dock to </summary>
        public Control DockContainer { get; }

        private void AddButton(DockSite site)
        {
            if (_buttons.Any(b => b.DockSite.Place == site.Place)) return;
            int col = 1, row = 1;
            switch (site.Place)
            {
                case DockPlace.Left: col = 0; break;
                case DockPlace.Right: col = 2; break;
                case DockPlace.Top: row = 0; break;
                case DockPlace.Bottom: row = 2; break;
            }
            var button = new PictureBoxDockSite
            {
                Bounds = new Rectangle(4 + col * ButtonSize, 4 + row * ButtonSize, ButtonSize - 2, ButtonSize - 2),
                Image = DrawButton(site.Place),
                Parent = this
            };
            button.DockSite = site;
            _buttons.Add(button);
        }

        private static Image DrawButton(DockPlace place)
        {
            var bmp = new Bitmap(ButtonSize - 2, ButtonSize - 2);
            using (var g = Graphics.FromImage(bmp))
            {
                var r = new Rectangle(0, 0, bmp.Width - 1, bmp.Height - 1);
                g.FillRectangle(SystemBrushes.Control, r);
                g.DrawRectangle(SystemPens.ControlDark, r);
                var inner = Rectangle.Inflate(r, -5, -5);
                switch (place)
                {
                    case DockPlace.Left: inner.Width /= 2; break;
                    case DockPlace.Right: inner.X += inner.Width / 2; inner.Width /= 2; break;
                    case DockPlace.Top: inner.Height /= 2; break;
                    case DockPlace.Bottom: inner.Y += inner.Height / 2; inner.Height /= 2; break;
                }
                g.FillRectangle(SystemBrushes.Highlight, inner);
            }
            return bmp;
        }

        /// <summary> The dock site of the button under the screen point, null if none </summary>
        public DockSite FindDockSite(Point screenPoint)
        {
            foreach (var button in _buttons)
            {
                button.DockSite = button.DockSite;
                if (button.Visible && button.RectangleToScreen(button.ClientRectangle).Contains(screenPoint))
                    return button.DockSite;
            }
            return null;
        }
    }
}
