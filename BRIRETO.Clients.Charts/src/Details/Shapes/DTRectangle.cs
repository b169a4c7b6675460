/*
 * A rectangle shape that is drawn either between its two corners (Finite) or stretched across the
 * chart along its Direction. In Finite mode, drawing, hit testing and visibility defer to the base
 * shape. In the stretched modes, GetDrawingBounds keeps the extent across the direction from the
 * corners and lets Line.Intersect set the extent along it within the working area. Changing
 * DrawMode also switches whether Direction can be edited in the property grid.
 */
namespace BRIRETO.Clients.Charts.Details.Shapes
{
    using Lines;
    using System;
    using System.ComponentModel;
    using System.Drawing;

    using BRIRETO.WinForms.Classes;

    public class DTRectangle : DTShape
    {

        private LineMode _drawMode;
        private ShapeDirection _direction;
        public DTRectangle() : base(ShapeType.Rectangle) {}

        public override string Title
        {
            get
            {
                string title = Resources.Localize("Rectangle");
                if (ID > 0)
                    title += " #" + ID;

                return title;
            }
        }

        [XmlSerializable]
        [DisplayName("Mode")]
        [Category("Appearance")]
        public LineMode DrawMode
        {
            get { return _drawMode; }
            // Only a real change updates the read-only flag on Direction and repaints, so setting
            // the same mode twice does nothing.
            set
            {
                if (_drawMode != value)
                {
                    _drawMode = value;
                    UpdateProperties();
                    RaiseRefresh();
                }
            }
        }

        [XmlSerializable]
        [DisplayName("Direction")]
        [Category("Appearance")]
        [ReadOnly(true)]
        public ShapeDirection Direction
        {
            get { return _direction; }
            set
            {
                if (_direction != value)
                {
                    _direction = value;
                    RaiseRefresh();
                }
            }
        }

        /// <summary>
        /// Stretched modes always report that they are on screen, since their drawn extent can
        /// reach the visible area even when both corners lie outside it.
        /// </summary>
        protected internal override bool OnScreen
        {
            get
            {
                switch (DrawMode) {
                    case LineMode.Finite:
                        return Owner != null && Owner.ClientBounds.IntersectsWith(Bounds);
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Returns false when the computed rectangle misses the drawing area, and DrawShape then
        /// skips painting. Example for a horizontal rectangle with One=(50,10) and Two=(120,40):
        /// the points (50,0) and (120,0) go to Line.Intersect, and after it returns they take back
        /// Y values 10 and 40.
        /// </summary>
        private bool GetDrawingBounds(out RectangleF drawingBounds)
        {
            var one = One;
            var two = Two;

            var isHorizontal = Direction == ShapeDirection.Horizontal;

            var drawingArea = new RectangleF(0, 0, Owner.Chart.WorkingArea.Width, Owner.PhysicalHeight);

            // When both corners share the same X, Corner2 is shifted by one along X and Two is
            // read again, so the two points are not identical in X.
            if (Math.Abs(two.X - one.X) < double.Epsilon)
            {
                Corner2.AddX(1);
                two = Two;
            }

            var myPoint = new PointF(isHorizontal ? one.X : 0, isHorizontal ? 0 : one.Y);
            var myPoint2 = new PointF(isHorizontal ? two.X : 0, isHorizontal ? 0 : two.Y);
            
            // The first flag is set only for Infinite and the second for every mode except Finite,
            // so each stretched mode passes a different pair of flags.
            Line.Intersect(ref myPoint, ref myPoint2, drawingArea, DrawMode == LineMode.Infinite, DrawMode != LineMode.Finite);

            if (isHorizontal)
            {
                myPoint.Y = one.Y;
                myPoint2.Y = two.Y;
            }
            else
            {
                myPoint.X = one.X;
                myPoint2.X = two.X;
            }

            drawingBounds = GetBounds(myPoint, myPoint2);

            return drawingArea.IntersectsWith(drawingBounds);
        }

        protected override void DrawShape(Graphics g, Brush brush)
        {
            if (DrawMode == LineMode.Finite)
            {
                base.DrawShape(g, brush);
                return;
            }

            if (GetDrawingBounds(out var rect))
            {
                g.FillRectangle(brush, rect);
                g.DrawRectangle(BorderLineStyle.Pen, rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        public override bool IsTouched(Point Location)
        {
            if (DrawMode == LineMode.Finite) {
                return base.IsTouched(Location);
            }

            // Stretched modes test against Bounds, the rectangle between the corners, and first
            // require the point to lie within the band across the direction.
            var drawingBounds = Bounds;
            
            var horizontal = Direction == ShapeDirection.Horizontal;
            bool touchedObject;
            if (horizontal)
                touchedObject = Location.Y >= drawingBounds.Y && Location.Y <= drawingBounds.Bottom;
            else
                touchedObject = Location.X >= drawingBounds.X && Location.X <= drawingBounds.Right;

            // Modes other than Infinite extend only one way, from One towards Two. Example,
            // horizontal, with One.X=100, Two.X=200 and Bounds.X=100: a point in the band at X=50
            // is rejected and one at X=300 is accepted.
            if (DrawMode != LineMode.Infinite)
            {
                if (touchedObject)
                {
                    var p1AheadP0 = horizontal ? Two.X > One.X : Two.Y > One.Y;
                    if (horizontal)
                    {
                        if (p1AheadP0)
                            return Location.X >= drawingBounds.X;
                        else
                            return Location.X <= drawingBounds.Right;
                    }
                    else
                    {
                        if (p1AheadP0)
                            return Location.Y >= drawingBounds.Y;
                        else
                            return Location.Y <= drawingBounds.Bottom;
                    }
                } else
                    return false;
            }

            return touchedObject;
        }

        /// <summary>
        /// Writes the private isReadOnly field of the ReadOnly attribute on the type's Direction
        /// descriptor, so Direction is read-only in Finite mode and editable in the stretched
        /// modes.
        /// </summary>
        private void UpdateProperties()
        {
            // Hack to toggle the 'readonly' state of the Direction property
            var attrReadOnly = typeof(ReadOnlyAttribute);
            var myProp = TypeDescriptor.GetProperties(GetType())["Direction"];

            attrReadOnly.GetField("isReadOnly", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(myProp.Attributes[attrReadOnly], DrawMode == LineMode.Finite);
        }

    }
}
