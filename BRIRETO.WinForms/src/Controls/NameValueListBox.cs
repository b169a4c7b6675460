/*
 * Paints a list of key/value string pairs as groups of two text columns, keys then values, running
 * left to right. Each group fills the control's height before the next group starts. AddItem keeps
 * the two lists index-aligned, and every change invalidates the control so OnPaint redraws the
 * whole layout. DrawCol draws one column from a start index and moves the shared left offset past
 * it. OnPaint chains these calls until all pairs are drawn or the next group would start beyond
 * the clip area.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Controls {
    public class NameValueListBox : UserControl {
        private readonly List<String> _keys = new List<String>();
        private readonly List<String> _values = new List<String>();

        public NameValueListBox() {
            BackColor = SystemColors.Window;
            DoubleBuffered = true;
            ResizeRedraw = true;
            ColumnsCount = 2;
        }

        private Boolean _columnAlignment = true;
        private int _space = 3;

        public int Space {
            get { return _space; }
            set { _space = value;
                Invalidate();
            }
        }
        public int ColumnsCount { get; set; }

        public Boolean ColumnAlignment {
            get {
                return _columnAlignment;
            }
            set {
                _columnAlignment = value;
                Invalidate();
            }
        }

        public void AddItem(String key, String value) {
            _keys.Add(key);
            _values.Add(value);
            Invalidate();
        }
        public void Clear() {
            _keys.Clear();
            _values.Clear();
            Invalidate();
        }

        /// <summary>
        /// The key column's end index is discarded. The value column's end index decides where the
        /// next group starts.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            int start=0;
            int left= 2;
            while ( start < _keys.Count)
            {
                DrawCol(e.Graphics, _keys, start, ref left, ClientRectangle.Right);
                start = DrawCol(e.Graphics, _values, start, ref left, ClientRectangle.Right);
                left += Space;
                // With Width 300 and ColumnsCount 2, a first group ending at left 93 snaps to 150.
                // A later group ending past 150 gets a second Space instead. ColumnsCount must be
                // nonzero here, since it divides Width.
                if (ColumnAlignment && Width / ColumnsCount > left)
                {
                    left = Width/ColumnsCount;
                }
                else
                {
                    left += Space;
                }
                if (left > e.ClipRectangle.Right) break;
            }
        }

        /// <summary>
        /// Draws items from start downward until the next one would pass the control's height. It
        /// returns the index of the first item not drawn.
        /// </summary>
        private int DrawCol(Graphics g
                            , IList<String> lst
                            , int start
                            , ref int left
                            , int rightBorder) {
            int top = 0, newLeft = left;
            int col = 0;
            while ( (start < lst.Count))
            {
                String text = lst[start];
                Size size = Size.Round(g.MeasureString(text, Font));
                int newTop = top + size.Height;
                if (newTop > Height && top > 0 ) break; //  Make next column - while top = 0 not done - because no walues are displayed for big columns (i.e. long texts).

                col = Math.Max(col, size.Width); //  Find the widest text to make correct column move width.
                // Clips the drawn width to rightBorder. For example, newLeft 280, a text 40 wide
                // and rightBorder 300 give width 20.
                int width = Math.Min( newLeft + size.Width, rightBorder) - newLeft;
                // Text at most 13 pixels wide, or text with more than 13 visible pixels, is drawn
                // with an end ellipsis. Otherwise only "..." is drawn, 15 pixels left of
                // rightBorder. With newLeft 295 and a 40-pixel text, only 5 pixels remain, so
                // "..." appears at 285.
                if (size.Width <= 13 || width > 13)
                {
                    Rectangle rect = new Rectangle(newLeft, top, width, size.Height);
                    TextRenderer.DrawText(g, text, Font, rect, ForeColor, BackColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                }
                else
                {
                    TextRenderer.DrawText(g, "...", Font, new Point(rightBorder - 15, top), ForeColor, BackColor);
                }
                ++start;
                top = newTop;
            }
            left += col;
            return start;
        }

        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // NameValueListBox
            // 
            this.Name = "NameValueListBox";
            this.ResumeLayout(false);

        }
    }
}
