using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Details.Lines;

namespace BRIRETO.Clients.Charts.Details.Fibonacci
{
    /// <summary>
    /// Fibonacci Arcs (fans)
    /// </summary>
    /// <remarks>Fibonacci fans uses Levels and Colors from Fibonacci class</remarks>
    public class FibonacciFans : Fibonacci
    {
        /// <summary>
        /// Display the object on a chart.
        /// </summary>
        /// <param name="g">
        /// Graphics object.
        /// </param>
        protected internal override void Draw(Graphics g)
        {
            DoStickToNearest(null, false);

            var p0 = One;
            var p1 = Two;

            var dy = p0.Y - p1.Y;
            using (Pen pen = LineStyle.Pen.Clone() as Pen)
            {
                for (int i = FirstLevel; i <= LastLevel; i++)
                {
                    if (Multicolor)
                        pen.Color = GetColor(i);

                    if (pen.Color != Color.Transparent)
                    {
                        var deltaY = (float)(dy * Levels[i]);

                        var p1p = p0;

                        var p2p = new PointF(p1.X, p1.Y + deltaY);

                        Draw(g, pen, p1p, p2p, LineMode);
                    }

                }
            }

            DrawCorners(g);
        }

        /// <summary>
        /// Determines whether the drawing object includes the specified point
        /// </summary>
        /// <param name="Location">Point</param>
        /// <returns>True if the given location belong to the object, false otherwise.</returns>
        public override bool IsTouched(Point Location)
        {
            var p0 = One;
            var p1 = Two;

            var dy = p0.Y - p1.Y;
            for (var i = FirstLevel; i <= LastLevel; i++)
            {
                var deltaY = (float)(dy * Levels[i]);

                var p1p = p0;

                var p2p = new PointF(p1.X, p1.Y + deltaY);

                if (IsLineTouched(Location, p1p, p2p, LineMode))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the rectangle corresponding to the trend line with a given index.
        /// </summary>
        /// <param name="index">The index of trend line.</param>
        /// <returns>The rectangle corresponding to the trend line with a given index.</returns>
        public override RectangleF GetLine(int index)
        {
            var dy = Corner2.Y - Corner1.Y;
            return new RectangleF(Corner1.IndexX, (float)Corner1.Y, Corner2.IndexX - Corner1.IndexX, (float)(dy * Levels[index]));
        }
    }
}
