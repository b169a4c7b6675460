/*
 * A list column over UpdateInfo values that draws a fixed image in each cell instead of text and
 * shows the row's release notes as a tooltip while the mouse is over the cell. One ToolTip is
 * shared by every cell of the column and is attached to the given parent control, so entering a
 * cell replaces its text and leaving any cell clears it.
 */
using BRIRETO.Clients.WinForms.Web_References.UpdateManager;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.Rollbacks
{
    public class InfoColumn<T> : ExtColumn<T, UpdateInfo>
    {
        private readonly Control _toolTipParent;
        private readonly Image _image;
        private readonly ToolTip _toolTip = new ToolTip();

        public InfoColumn(string title, Field<T, UpdateInfo> field, Image image, Control toolTipParent) : this(title, Column<T, UpdateInfo>.DefaultStyle, field, image, toolTipParent)
        {
        }

        public InfoColumn(string title, ColumnStyle<UpdateInfo> style, Field<T, UpdateInfo> field, Image image, Control toolTipParent) : base(title, style, field)
        {
            _image = image;
            _toolTipParent = toolTipParent;
        }

        public override void PaintCell(DrawListViewSubItemEventArgs e, T p, bool isMouseHovered)
        {
            if (_image != null)
            {
                // The image is drawn 10 pixels in from the cell's left edge, at its top; nothing
                // else is painted in the cell.
                e.Graphics.DrawImage(_image, e.Bounds.X + 10, e.Bounds.Y);
            }
        }

        public override void MouseEnter(CellActivityInfo<T> info)
        {
            var value = Get(info.Item);
            if (value != null && value.ReleaseNotes != null)
            {
                _toolTip.SetToolTip(_toolTipParent, value.ReleaseNotes);
            }
        }

        public override void MouseLeave(CellActivityInfo<T> info)
        {
            _toolTip.SetToolTip(_toolTipParent, "");
        }
    }
}
