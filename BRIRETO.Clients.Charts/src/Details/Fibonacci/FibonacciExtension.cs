using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Controls.Chart.Details;

namespace BRIRETO.Clients.Charts.Details.Fibonacci
{
    /// <summary>
    /// Fibonacci extension object.
    /// </summary>
    [CustomTextProvider]
    [TypeDescriptionProvider(typeof(FibonacciExtensionDescriptionProvider))]
    public class FibonacciExtension : FibonacciRetracements
    {
        private bool _Defined;
        private DrawingObjectPoint _P3 = new DrawingObjectPoint();

        /// <summary>
        /// Initializes a new instance of the <see cref="FibonacciExtension"/> class.
        /// </summary>
        public FibonacciExtension()
        {
            Multicolor = true;
        }

        /// <summary>
        /// Indicates whether the object gets values from High/Low of current bar
        /// </summary>
        [XmlSerializable, Browsable(false)]
        public new bool HighLowAssignment
        {
            get
            {
                return base.HighLowAssignment;
            }
            set
            {
                base.HighLowAssignment = false;
            }
        }

        /// <summary>
        /// Gets the start Y value in chart coordinates
        /// </summary>
        protected override double StartY => P3.Y;

        /// <summary>
        /// Gets the end Y value in chart coordinates
        /// </summary>
        protected override double EndY => P3.Y + Corner2.Y - Corner1.Y;

        /// <summary>
        ///  Gets the value 0% point in screen coordinates.
        /// </summary>
        protected override PointF Point0 => P3.Physical;

        /// <summary>
        ///  Gets the value 100% point in screen coordinates.
        /// </summary>
        protected override PointF Point100
        {
            get
            {
                var sign = Math.Sign(One.X - Two.X);
                if (sign == 0)
                    sign = -1;

                return new PointF(Point0.X + sign, P3.Physical.Y - (One.Y - Two.Y));
            }
        }

        /// <summary>
        /// P3.
        /// </summary>
        [XmlSerializable, Browsable(false)]
        public DrawingObjectPoint P3
        {
            get
            {
                return _P3;
            }
            set
            {
                _P3 = value;
                _Defined = true;
            }
        }

        /// <summary>
        /// The list of corner rectangles.
        /// </summary>
        public override RectangleF[] CornerList => new[] { GetCorner(One), GetCorner(Two), GetCorner(P3.Physical) };

        /// <summary>
        /// Gets or sets the owner area.
        /// </summary>
        public override Area Owner
        {
            get
            {
                return base.Owner;
            }

            set
            {
                base.Owner = value;
                P3.DrawingObject = this;
            }
        }

        /// <summary>
        /// Makes the anchored series own the object.
        /// </summary>
        /// <param name="tsb">The base series of the given area.</param>
        protected override void UpdateAnchoredSeries(TimeSeriesBase tsb = null)
        {
            base.UpdateAnchoredSeries(tsb);
            if (Owner != null)
                Owner.Chart.InvalidateAll();
        }

        /// <summary>
        /// Displays the object on a chart.
        /// </summary>
        /// <param name="g">Graphics object.</param>
        protected internal override void Draw(Graphics g)
        {
            Draw(g, LineStyle.Pen, One, Two, LineMode.Finite);
            ValidatePoints();
            if (!P3.IsUndefined)
                Draw(g, LineStyle.Pen, Two, P3.Physical, LineMode.Finite);

            if (_Defined)
                base.Draw(g);
            else
                DrawCorners(g);

            var points = new[]
            {
                One, Two, P3.Physical,
            };

            for (var i = 0; i < PointsCustomText.Length; i++)
            {
                var text = PointsCustomText[i];

                if (string.IsNullOrEmpty(text))
                    continue;

                var x = points[i].X;
                var y = points[i].Y + (CornerList[i].Height / 2 * (VTextAlignment == LineTextAlignment.Upper ? -1 : 1));

                DrawText(g, text, (Color)Color, x, x, y);
            }
        }

        private void ValidatePoints()
        {
            if ((Owner != null) && (Owner.Chart.CurrentMouseOperation == MouseOperation.Standard))
            {
                // определение ширины точек
                if (One == Two)
                {
                    var tsb = GetTimeSeriesBase();
                    if (tsb != null)
                    {
                        var sign = One.X + 10 > Owner.Chart.WorkingArea.Width ? -10 : 10;

                        var axisY = tsb.AxisType == AxisType.Left ?
                            Owner.AxisY : Owner.AxisY2;


                        Drag(sign, (float)axisY.Interval * 2, 1);
                    }
                }

                _Defined = !P3.IsUndefined;
            }
        }

        /// <summary>
        /// Determines whether the specified point belongs to the object.
        /// </summary>
        /// <param name="Location">Point.</param>
        /// <returns>True if the given location belong to the object, false otherwise.</returns>
        public override bool IsTouched(Point Location)
        {
            if (IsLineTouched(Location, One, Two, LineMode.Finite))
                return true;

            if (!P3.IsUndefined)
            {
                if (IsLineTouched(Location, Two, P3.Physical, LineMode.Finite))
                    return true;

                if (base.IsTouched(Location))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Drags the specified line by the corner with the given index by the point with the given coordinates.
        /// </summary>
        /// <param name="deltaX">The X-coordinate of the point.</param>
        /// <param name="deltaY">The Y-coordinate of the point.</param>
        /// <param name="_TouchedObjectCorner">The index of the corner.</param>
        protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner)
        {
            if ((_TouchedObjectCorner == 2) || (_TouchedObjectCorner == -1))
            {
                if (P3.IsUndefined)
                {
                    P3.IndexX = Corner2.IndexX;
                    P3.Y = (Corner1.Y + Corner2.Y) / 2;
                }

                P3.IndexX += (int)deltaX;
                P3.Y -= deltaY;

                if (_TouchedObjectCorner == 2)
                    Owner.Chart.Invalidate();

                _Defined = !P3.IsUndefined;
            }

            if (_TouchedObjectCorner < 2)
            {
                base.Drag(deltaX, deltaY, _TouchedObjectCorner);
                if (!_Defined)
                {
                    P3.IndexX = Corner2.IndexX;
                    P3.Y = (Corner1.Y + Corner2.Y) / 2;
                }
            }
        }

        /// <summary>
        /// Determines whether the drawing object belongs to the specified interval of indexes.
        /// </summary>
        /// <param name="from">Left border of the specified interval.</param>
        /// <param name="to">Right border of the specified interval.</param>
        /// <returns>True if the given index belong to the object, false otherwise.</returns>
        public override bool Inside(int from, int to)
        {
            return
                base.Inside(from, to)
                || ((from <= P3.IndexX) && (P3.IndexX <= to));
        }

        /// <summary>
        /// Gets the least value from the range of values of the object using coordinates of a chart.
        /// </summary>
        public override double MinY => Math.Min(base.MinY, P3.Y);

        /// <summary>
        /// Gets the greatest value from the range of values of the object using coordinates of a chart.
        /// </summary>
        public override double MaxY => Math.Max(base.MaxY, P3.Y);

        /// <summary>
        /// Detaches the points to make the object independent from indexes.
        /// </summary>
        protected internal override void DetachPoints()
        {
            base.DetachPoints();
            P3.DetachIndexPoint();
        }

        /// <summary>
        /// Places the object on the given area with the given index and value.
        /// </summary>
        /// <param name="area">The owner area of the object.</param>
        /// <param name="position">The index of the point.</param>
        /// <param name="value">The value point.</param>
        public override void PlaceTo(Area area, int position, double value)
        {
            _Defined = false;
            P3.Y = double.NaN;
            base.PlaceTo(area, position, value);
        }

        #region PointsCustomText

        [DisplayName("Start Point")]
        [Category("Fibonacci, Custom Text")]
        public string StartPointText
        {
            get { return PointsCustomText[0]; }
            set { SetCustomText(0, value); }
        }

        [DisplayName("End Point")]
        [Category("Fibonacci, Custom Text")]
        public string EndPointText
        {
            get { return PointsCustomText[1]; }
            set { SetCustomText(1, value); }
        }

        [DisplayName("Third Point")]
        [Category("Fibonacci, Custom Text")]
        public string ThirdPoint
        {
            get { return PointsCustomText[2]; }
            set { SetCustomText(2, value); }
        }

        void SetCustomText(int n, string value)
        {
            if (PointsCustomText[n] != value)
            {
                PointsCustomText[n] = value;
                RaiseRefresh();
            }
        }

        /// <summary>
        /// The array of text of corners points.
        /// </summary>
        [XmlSerializable]
        public string[] PointsCustomText = new string[3];

        #endregion
    }
}
