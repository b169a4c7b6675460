/*
 * Draws the chart's vertical crosshair line at an X position index along AxisX. When the global
 * crosshair is on and the chart lacks focus, the position follows the shared crosshair date;
 * setting it raises PositionChanged and repaints.
 */
using System;
using System.Drawing;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Profiles;

namespace BRIRETO.Clients.Charts.Details
{
    public class CursorX
    {
        private readonly ChartControl ChartControl;
        private int _Position;

        internal CursorX(ChartControl ChartControl)
        {
            this.ChartControl = ChartControl;
        }

        public LineProperties Style
        {
            get { return ChartControl.CurrentProfile.Cursor; }
        }

        /// <summary>
        /// Visible needs the position inside the horizontal range and the crosshair mode not
        /// Hidden.
        /// </summary>
        public bool Visible
        {
            get
            {
                return ChartControl.AxisX.Inside(Position) &&
                       ChartControl.CrosshairOnMouse != CrosshairOnMouse.Hidden;
            }
        }

        public int Position
        {
            // With the global crosshair on, the position is looked up from GlobalPos.Date in the
            // master series and cached; if the lookup finds nothing, the last stored position is
            // returned.
            get
            {
                IndexPoint index = null;
                if (ChartControl.GlobalCrosshair && ChartControl.AxisX != null && !ChartControl.Focused)
                    index = ChartControl.AxisX.MasterSeries.GetIndex(ChartControl.GlobalPos.Date, false, false);
                if (index != null)
                    _Position = index.X;
                return _Position;
            }
            set
            {
                // Positions outside the horizontal range are ignored. In Free mode the whole chart
                // is invalidated; otherwise only this control is.
                if (_Position != value)
                    if (ChartControl.AxisX.Inside(value))
                    {
                        _Position = value;
                        PositionChanged?.Invoke(this, EventArgs.Empty);
                        if (ChartControl.CrosshairOnMouse == CrosshairOnMouse.Free)
                        {
                            ChartControl.InvalidateAll();
                            return;
                        }
                        ChartControl.Invalidate();
                    }
            }
        }

        private AxisX AxisX
        {
            get { return ChartControl.AxisX; }
        }


        public event EventHandler PositionChanged;

        /// <summary>
        /// The line spans the full working-area height at the position's pixel column.
        /// </summary>
        internal void Draw(Graphics g)
        {
            if (AxisX.Inside(Position))
            {
                var x = AxisX.PositionToPixels(Position);
                g.DrawLine(Style.Pen, x, 0, x, ChartControl.WorkingArea.Height);
            }
        }
    }
}
