/*
 * Two cell renderers for a DOMListBox row. HistCell paints a bar whose width is Value divided by a
 * fixed maximum, and can draw the number over it. PhantomCell keeps a running quantity and draws
 * it in a smaller font, placed by its sign.
 */
using System;
using System.Drawing;
using BRIRETO.Clients.WinForms.Controls;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Panels.Dom
{
    public class HistCell : BRIRETO.Clients.WinForms.Controls.DOMListBox.IDrawable
    {
        private readonly int _max, _fontWidth;
        public int Value { get; set; }
        private readonly int _dir;
        readonly StringAlignment _textAlign;
        private readonly System.Drawing.Brush _histBrush, _textBrush, _backgroundBrush;
        private readonly bool _showNumbers;

        public HistCell(int value, int max, int dir, StringAlignment textAlign, Brush histBrush, Brush textBrush, Brush backgroundBrush, int fwidth, bool showNumbers)
        {
            Value = value;
            _max = max;
            _dir = dir;
            // Text width is only reserved when numbers are shown, so without numbers the bar can
            // span the whole cell.
            _fontWidth = showNumbers ? fwidth : 0;
            _textAlign = textAlign;
            _histBrush = histBrush;
            _textBrush = textBrush;
            _backgroundBrush = backgroundBrush;
            _showNumbers = showNumbers;

        }

        public void Draw(BRIRETO.Clients.WinForms.Controls.DOMListBox list, Graphics g, System.Drawing.Rectangle rect, Font font, Brush brush, StringFormat format, int cursorX)
        {
            // Room for the text is kept only if the cell is wider than twice that width. With
            // fwidth 30, a width of 100 gives 70 and a width of 50 stays 50.
            int localWidth = rect.Width - (rect.Width > _fontWidth * 2 ? _fontWidth : 0);
            // A zero maximum fills the usable width. Otherwise, a usable width of 70 with Value 3
            // and max 6 gives 35.
            int actWidth = _max == 0 ? localWidth : (int)(localWidth * ((double)Value / _max));
            if (_backgroundBrush != null)
                g.FillRectangle(_backgroundBrush, rect);
            Rectangle r = rect;
            r.Width = actWidth;
            // A negative direction anchors the bar to the right edge instead of the left.
            if (_dir < 0)
                r.X += rect.Width - actWidth;
            g.FillRectangle(_histBrush, r);
            if (_showNumbers)
            {
                // A new StringFormat is built only when the caller's alignment differs.
                if (format.Alignment != _textAlign)
                    format = new StringFormat() { Alignment = _textAlign };
                g.DrawString(Value.ToString(), font, _textBrush, rect, format);
            }
        }
    }

    public class PhantomCell : BRIRETO.Clients.WinForms.Controls.DOMListBox.IDrawable
    {
        private int _qty;
        public PhantomCell(int qty)
        {
            _qty = qty;
        }
        public int Add(int qty)
        {
            // Adds to the stored quantity and returns the new total.
            return _qty += qty;
        }

        public void Draw(DOMListBox list, Graphics g, Rectangle rect, Font font, Brush brush, StringFormat format, int cursorX)
        {
            using (Font f = new Font(font.FontFamily, (float) (font.Size*0.8), font.Style))
            using (StringFormat format1 = new StringFormat(format))
            {
                // A positive quantity sits at the top-left, and zero or negative at the
                // bottom-right.
                format1.LineAlignment = (format1.Alignment = _qty > 0 ? StringAlignment.Near : StringAlignment.Far);
                // The sign is dropped, so the label always reads plus the magnitude.
                g.DrawString($"+{Math.Abs(_qty)}", f, brush, rect, format1);
            }
        }
    }
}
