/*
 * Draws a segmented progress bar. The panel repaints whenever Value or BlocksCount changes, and
 * its paint handler passes its client area, both values and the parent's back colour to a static
 * renderer. The renderer draws a frame, a light interior, a highlighted run of whole blocks, then
 * the block dividers.
 */
using System.Drawing;
using System.Windows.Forms;

using BRIRETO.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class BlockProgressBar : BufferedPanel
    {
        private int _Value;
        public int Value
        {
            get => _Value;
            set
            {
                // Assigning an equal value skips the repaint.
                if (_Value != value)
                {
                    _Value = value;
                    Invalidate();
                }
            }
        }

        private int _BlocksCount;
        public int BlocksCount
        {
            get => _BlocksCount;
            set
            {
                if (_BlocksCount != value)
                {
                    _BlocksCount = value;
                    Invalidate();
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            BlockProgressBarRenderer.DrawBarValue(e.Graphics, ClientRectangle, Value, BlocksCount, Parent.BackColor);
        }
    }

    public class BlockProgressBarRenderer
    {
        public static void DrawBarValue(Graphics g, Rectangle bounds, int value, int blocksCount, Color backColor)
        {
            // A zero or negative count draws nothing, which also avoids dividing by zero below.
            if (blocksCount <= 0) return;
            // The bar is trimmed to whole blocks plus a one-pixel border on each side: a width of
            // 103 with 10 blocks gives a blockWidth of 10 and a newWidth of 102.
            int blockWidth = (bounds.Width - 2) / blocksCount;
            int newWidth = blockWidth * blocksCount + 2;
            Rectangle clientRectangle = new Rectangle(bounds.Left, bounds.Top, newWidth, bounds.Height);
            using (var backColorBrush = new SolidBrush(backColor))
                g.FillRectangle(backColorBrush, clientRectangle);

            clientRectangle.Inflate(-1, -1);

            using (var whiteSmokeBrush = new SolidBrush(Color.GhostWhite))
                g.FillRectangle(whiteSmokeBrush, clientRectangle);

            if (value > 0)
            {
                // Values above the count are capped, so a value of 15 with 10 blocks fills all 10
                // blocks.
                clientRectangle.Width = blockWidth * System.Math.Min(value, blocksCount);
                using (var colorBrush = new SolidBrush(SystemColors.Highlight))
                    g.FillRectangle(colorBrush, clientRectangle);
            }

            using (Pen p = new Pen(backColor, 2))
            {
                // Dividers in the back colour split the bar into blocks, one fewer divider than
                // blocks.
                for (int i = 1; i < blocksCount; i++)
                {
                    int x = clientRectangle.Left + (blockWidth * i);
                    g.DrawLine(p, x, clientRectangle.Top, x, clientRectangle.Bottom);
                }
            }
        }
    }
}
