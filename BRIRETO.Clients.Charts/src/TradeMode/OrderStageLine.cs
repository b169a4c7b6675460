/*
 * Draws an order line on a chart: a horizontal segment at the first corner's price out to a fixed
 * end time, plus a vertical segment to a second price when one is given. Before drawing, the end
 * bar index is shifted by one to match whether bars show open times.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Details;

namespace BRIRETO.Clients.Charts.TradeMode
{
	internal class OrderStageLine : DrawingObject
    {
	    #region Members

        readonly DateTime _secondPoint;
        /// <summary>
        /// Zero means there is no second price, so the line stays level and no vertical segment is
        /// drawn.
        /// </summary>
        readonly double _secondPrice;
		readonly Int32 _width;

        private StoredColor _BackColor = Color.Red;

        #endregion

        #region Init

        public OrderStageLine(DateTime secondPoint, double secondPrice, Int32 width)
        :base()
        {
			_secondPoint = secondPoint;
            _secondPrice = secondPrice;
			_width = width;
        }

		#endregion

        protected internal override void Draw(Graphics g)
        {
            Corner2.X = _secondPoint;

            // in case we are dealing with time hidden bars, we must fix the time for endpoint to be on exact same X
            if (Owner.Chart.CurrentProfile.ShowOpenTimes == false)
            {
                // With open times hidden, a bar at or before the target time is moved one index
                // forward so the end lands on the same X.
                if (Corner2.IndexPoint.Timestamp <= Corner2.X)
                    Corner2.IndexX++;
            }
            else
            {
                if (Corner2.IndexPoint.Timestamp > Corner2.X) //the standard constructor for BarIndexPointer has a greater timestamp and must be adjusted
                    Corner2.IndexX--;
            }

            Corner2.Y = _secondPrice == 0 ? Corner1.Y : _secondPrice;

            PointF p1 = One;
            PointF p2 = Two;

            using (Pen p = new Pen(BackColor))
            {
                p.DashStyle = DashStyle.Solid;
                p.Width = _width;
                // The horizontal leg uses p1.Y at both ends, so it stays level even when the end
                // price differs.
                g.DrawLine(p, p1, new PointF(p2.X, p1.Y));

                if (_secondPrice != 0)
                    g.DrawLine(p, new PointF(p2.X, p1.Y), new PointF(p2.X, p2.Y));
            }
        }

        public override StoredColor BackColor
        {
            get { return this._BackColor; }
            set
            {
                // Refresh is raised only on an actual change, so setting the same color again
                // causes no redraw.
                if (this._BackColor != value)
                {
                    this._BackColor = value;
                    this.RaiseRefresh();
                }
            }
        }
    }
}
