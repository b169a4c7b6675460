/*
 * Draws an area's horizontal crosshair line at a value on the area's left-axis scale, using the
 * profile's cursor style, which CursorX also uses.
 */
using System.Drawing;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Profiles;

namespace BRIRETO.Clients.Charts.Details
{
    public class CursorY
    {
        private readonly Area _area;
        private double _position;

        internal CursorY(Area Area)
        {
            _area = Area;
        }

        public LineProperties Style
        {
            get { return ChartControl.CurrentProfile.Cursor; }
        }

        public double Position
        {
            get { return _position; }
            set
            {
                // Free and StickyClick modes repaint the whole chart (InvalidateAll); other modes
                // repaint only this control.
                if (_position != value)
                {
                    _position = value;
                    if (ChartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.Free
                        || ChartControl.CurrentProfile.CrosshairOnMouse == CrosshairOnMouse.StickyClick)
                        ChartControl.InvalidateAll();
                    else
                        ChartControl.Invalidate();
                }
            }
        }

        private ChartControl ChartControl
        {
            get { return _area.Chart; }
        }

        private AxisY AxisY
        {
            get { return _area.AxisY; }
        }

        internal void Draw(Graphics g)
        {
            Draw(g, ChartControl.WorkingArea.Width);
        }

        /// <summary>
        /// Nothing is drawn outside the axis range; y comes from ValueToPixels, so it is measured
        /// from the top of the area.
        /// </summary>
        public void Draw(Graphics g, float width)
        {
            if (AxisY.Inside(Position))
            {
                var y = AxisY.ValueToPixels(Position);
                g.DrawLine(Style.Pen, 0, y, width, y);
            }
        }
    }
}
