/*
 * Owner-drawn drop-down list of five dash styles, each previewed as a line in that style. Items
 * are filled when the control is created, except in the designer, and replace any items already
 * present. SelectedStyle reads Solid when nothing is selected.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Utils
{
    internal class ComboBoxDashStyle : ComboBox
    {
        public ComboBoxDashStyle()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            if (DesignMode)
                return;

            Items.Clear();

            Items.Add(DashStyle.Solid);
            Items.Add(DashStyle.Dash);
            Items.Add(DashStyle.DashDot);
            Items.Add(DashStyle.DashDotDot);
            Items.Add(DashStyle.Dot);
        }

        public DashStyle SelectedStyle
        {
            get
            {
                if (SelectedItem == null)
                    return DashStyle.Solid;
                return (DashStyle)SelectedItem;
            }

            set { SelectedItem = value; }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();

            if (e.Index <= -1)
                return;

            var style = (DashStyle)Items[e.Index];

            float y = (e.Bounds.Top + e.Bounds.Bottom) / 2f;

            // Each item is previewed with a default-width pen in the item's dash style across the
            // item's width, inset by one pixel on each side.
            var pen = new Pen(ForeColor);
            pen.DashStyle = style;
            e.Graphics.DrawLine(pen, e.Bounds.Left + 1, y, e.Bounds.Right - 1, y);
            pen.Dispose();
        }
    }
}
