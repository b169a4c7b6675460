/*
 * Extends a two-point Line with a third point P3 and draws three rays: one from the first point
 * through the midpoint of the second point and P3, and two from the second point and P3 running
 * parallel to it. Draw, IsTouched and GetLine each recompute that midpoint and direction from the
 * current points. Until P3 is assigned or dragged on its own, Drag keeps placing it by mirroring
 * the first point's value around the second point's value. Range checks, value bounds and
 * detaching cover P3 as well as the base corners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Details
{
    public class AndrewPitchfork : Line
    {
        /// <summary>
        /// Becomes true when P3 is assigned or dragged as corner 2; while false, moving the base
        /// corners re-seeds P3.
        /// </summary>
        private bool _Defined = false;

        [XmlSerializable()]
        [Browsable(false)]
        public DrawingObjectPoint P3 { get { return _P3; } set { _P3 = value; _Defined = true; } }
        private DrawingObjectPoint _P3 = new DrawingObjectPoint();

        /// <summary>
        /// P3 is the third handle, matching corner index 2, which Drag treats as P3.
        /// </summary>
        public override RectangleF[] CornerList { get { return new RectangleF[] { GetCorner(One), GetCorner(Two), GetCorner(P3.Physical) }; } }

        public override Area Owner
        {
            get { return base.Owner; }
            set
            {
                base.Owner = value;
                // P3 is linked back to this object on every owner change.
                P3.DrawingObject = this;
            }
        }

        protected internal override string Tooltip
        {
            get
            {
                string t = base.Tooltip;
                if (!P3.IsUndefined)
                {
                    // Appends P3's timestamp and its value to four decimals, on a new line after
                    // the base text.
                    t += String.Format("\n{0}: {1:f4}", FormatTimestamp(P3.IndexPoint.Timestamp), P3.Y);
                }
                return t;
            }
            set
            {
                base.Tooltip = value;
            }
        }

        protected internal override void Draw(Graphics g)
        {
            // Pitchfork
            if (!P3.IsUndefined)
            {
                PointF p1 = One;
                PointF p2 = Two;
                PointF p3 = P3.Physical;

                // Pitchfork start
                PointF S = new PointF((p2.X + p3.X) / 2, (p2.Y + p3.Y) / 2);
                Draw(g, LineStyle.Pen, p1, S, LineMode.Ray);

                // Offset
                PointF offset = new PointF(S.X - p1.X, S.Y - p1.Y);

                // Both side rays reuse the median's offset, so they run parallel to it; in the
                // example they head toward (30,60) and (50,100).
                Draw(g, LineStyle.Pen, p2, new PointF(p2.X + offset.X, p2.Y + offset.Y), LineMode.Ray);
                Draw(g, LineStyle.Pen, p3, new PointF(p3.X + offset.X, p3.Y + offset.Y), LineMode.Ray);
            }
            // Corners
            DrawCorners(g);
        }

        public override bool IsTouched(Point Location)
        {
            PointF p1 = One;
            PointF p2 = Two;
            PointF p3 = P3.Physical;

            // Same geometry as Draw, so a hit test follows the drawn rays.
            PointF S = new PointF((p2.X + p3.X) / 2, (p2.Y + p3.Y) / 2);
            // Offset
            PointF offset = new PointF(S.X - p1.X, S.Y - p1.Y);

            if (IsLineTouched(Location, p1, S, LineMode.Ray))
            {
                return true;
            }
            if (IsLineTouched(Location, p2, new PointF(p2.X + offset.X, p2.Y + offset.Y), LineMode.Ray))
            {
                return true;
            }
            if (IsLineTouched(Location, p3, new PointF(p3.X + offset.X, p3.Y + offset.Y), LineMode.Ray))
            {
                return true;
            }
            return false;
        }

        public override RectangleF GetLine(int index)
        {
            // Uses bar index and value instead of pixels; each result holds a ray's start as
            // location and its direction as size.
            PointF p1 = new PointF(Corner1.IndexX, (float)Corner1.Y);
            PointF p2 = new PointF(Corner2.IndexX, (float)Corner2.Y);
            PointF p3 = new PointF(P3.IndexX, (float)P3.Y);
            PointF S = new PointF((p2.X + p3.X) / 2, (p2.Y + p3.Y) / 2);
            SizeF offset = new SizeF(S.X - p1.X, S.Y - p1.Y);

            if (index == 0)
            {
                return new RectangleF(p1, offset);
            }
            else if ((p2.Y < p3.Y && index == 1) || (p2.Y > p3.Y && index == 2))
            {
                return new RectangleF(p2, offset);
            }
            else
            {
                return new RectangleF(p3, offset);
            }
        }

        public override IEnumerable<ExpressionName> LineNames
        {
            get
            {
                yield return new ExpressionName("PitchforkCenter(" + ID.ToString() + ")", Color, this);
                yield return new ExpressionName("PitchforkDown(" + ID.ToString() + ")", Color, this);
                yield return new ExpressionName("PitchforkUp(" + ID.ToString() + ")", Color, this);
            }
        }

        protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner)
        {
            // Corner -1 moves P3 along with the rest; only corner 2 repaints here.
            if (_TouchedObjectCorner == 2 || _TouchedObjectCorner == -1)
            {
                if (P3.IsUndefined)
                {
                    P3.IndexX = Corner2.IndexX;
                    // Mirrors Corner1 around Corner2: Corner1.Y=100 and Corner2.Y=110 give
                    // P3.Y=90.
                    P3.Y = Corner2.Y + (Corner1.Y - Corner2.Y) * 2;
                }
                P3.IndexX += (int)deltaX;
                P3.Y -= deltaY;
                
                if (_TouchedObjectCorner == 2)
                {
                    // Only dragging P3 itself can mark it defined.
                    _Defined = !P3.IsUndefined;
                    Owner.Chart.Invalidate();
                }
            }
            if (_TouchedObjectCorner < 2)
            {
                base.Drag(deltaX, deltaY, _TouchedObjectCorner);
                // Until P3 is defined, it follows the moved base corners by the same mirroring.
                if (!_Defined)
                {
                    P3.IndexX = Corner2.IndexX;
                    P3.Y = Corner2.Y + (Corner1.Y - Corner2.Y) * 2;
                }
            }
        }

        public override void PlaceTo(Area area, int position, double value)
        {
            _Defined = false;
            // Y is cleared before base placement, so a new placement starts without a third point.
            P3.Y = double.NaN;
            base.PlaceTo(area, position, value);
        }

        public override bool Inside(int from, int to)
        {
            // Also counts as inside when P3's index lies within the inclusive range.
            return base.Inside(from, to) || (from <= P3.IndexX && P3.IndexX <= to);
        }

        /// <summary>
        /// While P3.Y is NaN, Math.Min and Math.Max return NaN here.
        /// </summary>
        public override double MinY { get { return Math.Min(base.MinY, P3.Y); } }

        public override double MaxY { get { return Math.Max(base.MaxY, P3.Y); } }

        protected internal override void DetachPoints()
        {
            base.DetachPoints();
            // P3's index point is detached as well, like the base corners.
            P3.DetachIndexPoint();
        }
    }
}
