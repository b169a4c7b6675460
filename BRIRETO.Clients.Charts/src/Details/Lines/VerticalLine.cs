/*
 * Draws a vertical line through the first corner, either between the two corners' heights or
 * extended to the area's edges, and keeps corner drags vertical.
 */
using System.Drawing;

namespace BRIRETO.Clients.Charts.Details.Lines {
    public class VerticalLine : Line {
        protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner) {
            // Corner drags lose their horizontal part; moving the whole line keeps both.
            base.Drag(_TouchedObjectCorner != -1 ? 0 : deltaX, deltaY, _TouchedObjectCorner);
        }
        protected internal override void Draw(Graphics g) {
            PointF oone = One, otwo = Two;
            if(LineMode != LineMode.Segment) {
                // A one-pixel vertical step from One gives Intersect a direction; which way it
                // points depends on which corner holds the larger value.
                int signum = Corner1.Y < Corner2.Y ? -1 : 1;
                Draw(g, this.LineStyle.Pen, One, new PointF(One.X, One.Y + signum), this.LineMode);
            }
            else {
                Draw(g, this.LineStyle.Pen, oone, new PointF(oone.X, otwo.Y), this.LineMode);
            }
            DrawCorners(g);
        }
        public override bool IsTouched(Point Location) {
            if(LineMode == LineMode.Segment)
                return base.IsTouched(Location);
            var signum =  Corner1.Y < Corner2.Y ? -1 : 1;
            return IsLineTouched(Location, One, new PointF(One.X, One.Y + signum), LineMode);
        }
        public override RectangleF GetLine(int index) {
            // Zero width and unit height describe a vertical direction starting at Corner1.
            return new RectangleF((float)Corner1.IndexX, (float)Corner1.Y, 0, 1);
        }
    }
}
