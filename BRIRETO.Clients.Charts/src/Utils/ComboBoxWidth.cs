/*
 * Owner-drawn drop-down list of line widths, each shown as a line of that width. Items hold
 * numbers whose text is parsed both for drawing and by SelectedWidth, which returns 1 when nothing
 * is selected; the setter selects the item equal to the width's text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Utils
{
    public class ComboBoxWidth : System.Windows.Forms.ComboBox
    {
        bool _drawPoint;

        public ComboBoxWidth()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        public int SelectedWidth
        {
            get
            {
                if (base.SelectedItem == null)
                    return 1;
                
                return int.Parse(SelectedItem.ToString());
            }

            set { SelectedItem = value.ToString(); }
        }

        public bool DrawPoint
        {
            get { return _drawPoint; }

            set
            {
                _drawPoint = value;
                Invalidate();
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();

            if (e.Index <= -1)
                return;

            var width = (float)double.Parse(Items[e.Index].ToString());

            float y = (e.Bounds.Top + e.Bounds.Bottom) / 2f;

            var pen = new Pen(ForeColor, (float)width);

            if (DrawPoint)
            {
                // With DrawPoint the segment is as long as it is wide and is centred: bounds 0 to
                // 100 with width 4 give x = 48 and a line from 48 to 52.
                float x = (float)((e.Bounds.Left + e.Bounds.Right - width) / 2.0f);
                e.Graphics.DrawLine(pen, x, y, x + width, y);
            }
            else
                e.Graphics.DrawLine(pen, e.Bounds.Left + 1, y, e.Bounds.Right - 1, y);

            pen.Dispose();
        }
    }
}
