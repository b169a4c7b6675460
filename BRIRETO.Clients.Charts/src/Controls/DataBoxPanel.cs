/*
 * Shows the named values under the chart cursor in a small box that sizes itself to fit its text.
 * Setting CursorData invalidates the control. OnPaint then fills the background, draws a header
 * stripe and lays out the series pairs in CountColumns columns, drawing into an off-screen buffer
 * that is copied to the screen in one step. A left-button drag moves the box, and SetClippedBounds
 * keeps it inside the parent and anchors it to the nearer edges. chart must be set before data is
 * painted, because DrawData reads its current profile.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Controls
{
    internal partial class DataBoxPanel : UserControl
    {
        /// <summary>
        /// Client size the buffer was allocated for; Buffer compares it with ClientSize to detect a
        /// resize.
        /// </summary>
        private Size _reserved;
        private BufferedGraphics _buffer;
        private int _CountColumns = 2;

        private NamedDataPairs _CursorData;
        private Point StartDrag;
        private Point StartDragCorner;

        internal ChartControl chart;

        public DataBoxPanel()
        {
            this.InitializeComponent();
        }

        public DataBoxPanel(IContainer container)
        {
            container.Add(this);

            this.InitializeComponent();
        }

        private BufferedGraphics Buffer
        {
            get
            {
                // After a resize the old buffer is disposed, so a new one matching the current
                // client area is allocated below.
                if (this._reserved != this.ClientSize && this._buffer != null)
                {
                    this._buffer.Dispose();
                    this._buffer = null;
                }

                if (this._buffer == null)
                {
                    this._reserved = this.ClientRectangle.Size;
                    using (var target = this.CreateGraphics())
                    {
                        this._buffer = BufferedGraphicsManager.Current.Allocate(target, this.ClientRectangle);
                    }
                }

                return this._buffer;
            }
        }

        private Graphics Graphics => this.Buffer?.Graphics;

        public NamedDataPairs CursorData
        {
            get => this._CursorData;
            set
            {
                this._CursorData = value;
                // Invalidate only schedules a repaint, and that repaint recomputes the box size
                // from the new data.
                this.Invalidate();
            }
        }

        private void DrawHeader(Graphics g)
        {
            // The 3-pixel pen traced from y=0 to y=3 and back forms a solid caption-coloured bar
            // across the top.
            using (var pen = new Pen(Color.FromKnownColor(KnownColor.ActiveCaption)))
            {
                pen.Width = 3;
                g.DrawLines(
                    pen,
                    new[]
                    {
                        new Point(0, 0), new Point(this.Width, 0), new Point(this.Width, 3), new Point(0, 3)
                    });
            }
        }

        public int CountColumns
        {
            get => this._CountColumns;
            set
            {
                // Values of zero or less are ignored, which keeps the modulo and division in
                // DrawData from dividing by zero. Refresh repaints at once.
                if (value > 0 && value != this._CountColumns)
                {
                    this._CountColumns = value;
                    this.Refresh();
                }
            }
        }

        private void DrawData(Graphics g)
        {
            // For each column, the widest name goes in the left part and the widest formatted
            // value in the right part.
            var leftColumnsWidth = new float[this.CountColumns];
            var rightColumnsWidth = new float[this.CountColumns];

            var baseHeight = 0f;

            for (var c = 0; c < this.CountColumns; c++)
            {
                leftColumnsWidth[c] = 0;
                rightColumnsWidth[c] = 0;
            }

            var j = 0;
            var colWidth = 0f;
            // First pass measures only. Item j goes to column j % CountColumns and row j /
            // CountColumns. History series are skipped when the profile hides OHLC, and j counts
            // only the shown items. baseHeight is the height of the last measured name.
            for (var i = 0; i < this.CursorData.Count; i++)
            {
                if (this.CursorData[i] is SeriesNamedDataPair)
                {
                    var dataPair = this.CursorData[i] as SeriesNamedDataPair;
                    if (!this.chart.CurrentProfile.DataBoxShowOHLC && dataPair.TimeSeries is HistoryTimeSeries)
                        continue;

                    var sz = g.MeasureString(this.CursorData[i].Name, this.Font);
                    var w = sz.Width;
                    baseHeight = sz.Height;
                    var c = j % this.CountColumns;
                    leftColumnsWidth[c] = Math.Max(leftColumnsWidth[c], w);

                    w = g.MeasureString(this.CursorData[i].Formatted, this.Font).Width;
                    rightColumnsWidth[c] = Math.Max(rightColumnsWidth[c], w);
                    colWidth = Math.Max(colWidth, w);

                    j ++;
                }
            }

            // If nothing is shown, the box collapses to a 5-pixel strip holding just the header.
            if (j == 0 || colWidth == 0)
            {
                this.Height = 5;
                return;
            }

            var panelWidth = 0f;
            for (var c = 0; c < this.CountColumns; c++)
            {
                // Columns that received no item add nothing. Each used column adds its name and
                // value widths plus a 6-pixel gap.
                var thisColWidth = leftColumnsWidth[c] + rightColumnsWidth[c];
                if (thisColWidth != 0)
                    panelWidth += thisColWidth + 6;
            }

            this.Width = (int) Math.Max(20, panelWidth);
            // The row count is j divided by CountColumns, rounded up. For example, 5 items in 2
            // columns with text height 14 give 3 rows and a height of (14+2)*3+8=56. Both
            // dimensions are at least 20.
            this.Height = (int) Math.Max(
                              20,
                              (baseHeight + 2) * (j / this.CountColumns + (j % this.CountColumns == 0 ? 0 : 1)) + 8);

            // The new size may push the box past the parent's edge, so the bounds are clipped
            // again.
            this.SetClippedBounds(this.Bounds);

            j = 0;
            var columnX = 0f;
            for (var i = 0; i < this.CursorData.Count; i++)
            {
                if (this.CursorData[i] is SeriesNamedDataPair)
                {
                    var dataPair = this.CursorData[i] as SeriesNamedDataPair;
                    if (!this.chart.CurrentProfile.DataBoxShowOHLC && dataPair.TimeSeries is HistoryTimeSeries)
                        continue;

                    // columnX returns to the left edge at the start of each row.
                    if (j % this.CountColumns == 0)
                        columnX = 0;

                    using (Brush b = new SolidBrush(Color.FromArgb(255, this.CursorData[i].Color)))
                    {
                        var c = j % this.CountColumns;
                        var r = j / this.CountColumns;

                        var w = g.MeasureString(this.CursorData[i].Name, this.Font).Width;
                        // Subtracting the measured width right-aligns the name in its left part.
                        // Rows are baseHeight+2 apart, starting 6 pixels down, below the header.
                        g.DrawString(this.CursorData[i].Name, this.Font, b, columnX + 2f + leftColumnsWidth[c] - w, (2f + baseHeight) * r + 6);

                        w = g.MeasureString(this.CursorData[i].Formatted, this.Font).Width;
                        // The value is right-aligned in the same way, at the end of its column's
                        // combined width.
                        g.DrawString(this.CursorData[i].Formatted, this.Font, b, columnX + 4f + leftColumnsWidth[c] + rightColumnsWidth[c] - w, (2f + baseHeight) * r + 6);

                        j++;
                        columnX += leftColumnsWidth[c] + rightColumnsWidth[c] + 5;
                    }
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.chart != null && this.chart.CurrentProfile != null)
            {
                var cfg = (ChartProfile) this.chart.CurrentProfile;
                // A transparent profile colour means the box takes the chart's own background
                // colour.
                this.BackColor = cfg.DataBoxBackColor == Color.Transparent
                    ? this.chart.BackColor
                    : cfg.DataBoxBackColor;
            }

            try
            {
                var g = this.Graphics;
                if (g == null) return;

                using (Brush b = new SolidBrush(this.BackColor))
                {
                    g.FillRectangle(b, this.ClientRectangle);
                }

                this.DrawHeader(g);

                if (this.CursorData != null)
                    this.DrawData(g);

                // Everything is drawn into the buffer first and copied to the screen once, which
                // avoids flicker.
                this.FlushBuffer(e.Graphics);
            }
            catch (AccessViolationException)
            {
            }
        }

        private void FlushBuffer(Graphics graphics)
        {
            // SourceCopy overwrites the destination pixels instead of blending with them.
            graphics.CompositingMode = CompositingMode.SourceCopy;
            this._buffer?.Render(graphics);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // The drag start is kept in screen coordinates, because client coordinates move
                // with the control as it is dragged.
                this.StartDrag = this.PointToScreen(e.Location);
                this.StartDragCorner = this.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left)
            {
                var pt = this.PointToScreen(e.Location);
                // The total mouse offset since the drag began is added to the starting corner, not
                // to the current location.
                var Delta = new Point(pt.X - this.StartDrag.X, pt.Y - this.StartDrag.Y);
                var newbounds = new Rectangle(
                    new Point(this.StartDragCorner.X + Delta.X, this.StartDragCorner.Y + Delta.Y),
                    this.Size);
                this.SetClippedBounds(newbounds);
            }
        }

        private void SetClippedBounds(Rectangle newBounds)
        {
            // Clipping and anchoring happen only while the parent is visible; otherwise the bounds
            // are applied unchanged.
            if (this.Parent.Visible)
            {
                // Overflow on the right shifts the box left by the excess: with a parent 300 wide
                // and bounds X=250, width 100, X becomes 200. The Left check runs next, so a box
                // wider than the parent ends up at X=0.
                if (newBounds.Right > this.Parent.ClientSize.Width)
                    newBounds.X += this.Parent.ClientSize.Width - newBounds.Right;
                if (newBounds.Left < 0)
                    newBounds.X = 0;
                if (newBounds.Bottom > this.Parent.ClientSize.Height)
                    newBounds.Y += this.Parent.ClientSize.Height - newBounds.Bottom;
                if (newBounds.Top < 0)
                    newBounds.Y = 0;
                var anch = AnchorStyles.None;
                // The box anchors to whichever edge is nearer, top or bottom and left or right, so
                // it keeps its distance from that edge when the parent resizes.
                if (newBounds.Top < this.Parent.ClientSize.Height - newBounds.Bottom)
                    anch |= AnchorStyles.Top;
                else
                    anch |= AnchorStyles.Bottom;
                if (newBounds.Left < this.Parent.ClientSize.Width - newBounds.Right)
                    anch |= AnchorStyles.Left;
                else
                    anch |= AnchorStyles.Right;
                this.Bounds = newBounds;
                this.Anchor = anch;
            }
            else
                this.Bounds = newBounds;
        }
    }
}
