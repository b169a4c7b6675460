/*
 * Draws a small filled line chart into a given rectangle, with Y gridlines and labels on the left
 * and the minimum and maximum X labels underneath. SetData sorts the points by X and caches their
 * X and Y extremes. Render then uses those cached extremes, through the Transform helpers, to map
 * data values to pixels and to map gridline pixels back to values. The two formatter delegates
 * turn values into label text, and label sizes measured from the first point decide how far the
 * plot area is inset.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class MiniChartRenderer
    {
        private readonly Formater<double> _formatterX;
        private readonly Formater<double> _formatterY;

        private static readonly Pen BackPen = Pens.LightGray;
        private static readonly Brush BackBrush = Brushes.Gray;
        private static readonly Pen ForePen = Pens.Black;

        private static readonly Font Font = new Font("Microsoft Sans Serif", 6);
        
        private PointF[] _data = new PointF[0];
        
        private float _maxX;
        private float _maxY;

        private float _minY;
        private float _minX;

        public MiniChartRenderer(Formater<double> formaterX, Formater<double> formaterY)
        {
            _formatterX = formaterX;
            _formatterY = formaterY;
        }

        public void Render(Control control, Graphics g, Rectangle bounds)
        {
            // A single point cannot form a line, so fewer than two points only paint the control's
            // background.
            if (_data.Length < 2)
            {
                g.Clear(control.BackColor);
                return;
            }

            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Label sizes come from formatting the first point alone, and they set the left and
            // bottom margins reserved for labels.
            var ySize = Size.Round(g.MeasureString(_formatterY(_data[0].Y), Font));
            var xSize = Size.Round(g.MeasureString(_formatterX(_data[0].X), Font));
            
            var x = bounds.X + ySize.Width + 4;
            var chartBounds = new Rectangle(x, bounds.Y, bounds.Width - x, bounds.Height - xSize.Height - 4);
            g.DrawRectangle(BackPen, chartBounds);

            // Integer division fits as many label rows as the height allows: a 100 px height with
            // 12 px labels gives 8 divisions of 12.5 px each.
            var numDivisions = chartBounds.Height/ySize.Height;
            var stepSize = (float)chartBounds.Height/numDivisions;

            // Gridlines start one step above the bottom and stop just short of the top, where the
            // 0.1 tolerance keeps float drift from drawing a line on the top border.
            for (var y = chartBounds.Bottom - stepSize; y > chartBounds.Top + 0.1f; y -= stepSize)
            {
                var yInt = (int) System.Math.Round(y);
                g.DrawLine(BackPen, chartBounds.Left, yInt, chartBounds.Right, yInt);
                g.DrawString(_formatterY(TransformBackY(chartBounds, y)), Font, BackBrush, 2, yInt - ySize.Height / 2);
            }
            
            g.DrawString(_formatterX(_minX), Font, BackBrush, chartBounds.X, chartBounds.Bottom + 2);
            g.DrawString(_formatterX(_maxX), Font, BackBrush, chartBounds.Right - xSize.Width, chartBounds.Bottom + 2);

            using (var path = new GraphicsPath())
            using (var brush = new LinearGradientBrush(chartBounds, Color.FromArgb(50, 50, 0), Color.FromArgb(250, 250, 0), 90))
            {
                // The path runs along the bottom edge from right to left, then through the points
                // from left to right, and closing it returns to the bottom-right corner, so the
                // fill covers the area under the curve.
                path.AddLine(chartBounds.Right, chartBounds.Bottom, chartBounds.Left, chartBounds.Bottom);
                path.AddLines(GetTransformed(chartBounds));
                path.CloseAllFigures();
                
                g.FillPath(brush, path);
                g.DrawPath(ForePen, path);
            }
        }

        private Point[] GetTransformed(Rectangle chartBounds)
        {
            var ret = new Point[_data.Length];
            for (var i = 0; i < _data.Length; i++)
            {
                ret[i].X = TransformX(chartBounds, _data[i].X);
                ret[i].Y = TransformY(chartBounds, _data[i].Y);
            }
            return ret;
        }

        private int TransformX(Rectangle chartBounds, float x)
        {
            var maxX = _maxX;
            var minX = _minX;

            if (maxX == minX)
            {
                return chartBounds.X;
            }

            return (int) System.Math.Round((x - minX)*chartBounds.Width/(maxX - minX)) + chartBounds.X;
        }

        private int TransformY(Rectangle chartBounds, float y)
        {
            // Pads the range by 10% of each extreme's magnitude, so Y values from 50 to 100 give
            // an axis from 45 to 110 and the line never touches the top or bottom edge.
            var maxY = _maxY + System.Math.Abs(_maxY)*0.1f;
            var minY = _minY - System.Math.Abs(_minY)*0.1f;

            return chartBounds.Bottom - (int) System.Math.Round((y - minY)*chartBounds.Height/(maxY - minY));
        }

        private float TransformBackY(Rectangle chartBounds, float y)
        {
            var maxY = _maxY + System.Math.Abs(_maxY)*0.1f;
            var minY = _minY - System.Math.Abs(_minY)*0.1f;

            return minY + (chartBounds.Bottom - y)/(chartBounds.Height/(maxY - minY));
        }

        public void SetData(PointF[] data)
        {
            _data = data;
            if (_data.Length == 0)
            {
                return;
            }

            // Sorts the caller's array in place, because _data holds that same reference.
            System.Array.Sort(_data, (p1, p2) => p1.X.CompareTo(p2.X));

            _minY = float.MaxValue;
            _maxY = float.MinValue;

            _data.ForEach(b =>
                {
                                _maxY = System.Math.Max(_maxY, b.Y);
                                _minY = System.Math.Min(_minY, b.Y);
                            });

            _maxX = _data[_data.Length - 1].X;
            _minX = _data[0].X;
        }
    }
}
