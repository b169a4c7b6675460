using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Controls
{
    /// <summary>A button with a drop-down arrow at its right: the arrow opens DropDownMenu, the rest clicks.</summary>
    public class SplitButton : Button
    {
        private const int ArrowWidth = 16;

        [DefaultValue(null)]
        public ContextMenuStrip DropDownMenu { get; set; }

        public event EventHandler DropDownOpening;

        private bool OnArrow(Point location) => location.X >= Width - ArrowWidth;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && OnArrow(e.Location) && DropDownMenu != null)
            {
                ShowMenu();
                return;
            }
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (OnArrow(PointToClient(MousePosition)) && DropDownMenu != null)
                return;
            base.OnClick(e);
        }

        private void ShowMenu()
        {
            DropDownOpening?.Invoke(this, EventArgs.Empty);
            DropDownMenu.Show(this, new Point(0, Height));
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            var x = Width - ArrowWidth;
            var y = Height / 2;
            using (var pen = new Pen(Enabled ? SystemColors.ControlDark : SystemColors.GrayText))
                pevent.Graphics.DrawLine(pen, x, 4, x, Height - 5);
            var brush = Enabled ? SystemBrushes.ControlText : SystemBrushes.GrayText;
            pevent.Graphics.FillPolygon(brush, new[] { new Point(x + 4, y - 2), new Point(x + 12, y - 2), new Point(x + 8, y + 2) });
        }
    }

    public enum ExtBorderStyle
    {
        None,
        FixedSingle,
        Fixed3d,
        Rich3d
    }

    [Flags]
    public enum ExtBorderStyleSides
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8,
        All = Top | Bottom | Left | Right
    }
}
