using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using BRIRETO.WinForms.Classes;
using BRIRETO.Api;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BoolOnOffConverter = BRIRETO.Clients.WinForms.Classes.BoolOnOffConverter;

namespace BRIRETO.Clients.Charts.Details.Fibonacci
{
    /// <summary>
    /// Fibonacci Retracements object
    /// </summary>
    /// <remarks>Used by Fibonacci Retracements and Fibonacci Expansions objects</remarks>
    [TypeDescriptionProvider(typeof(FibonacciRetracementsDescriptionProvider))]
    public class FibonacciRetracements : Fibonacci
    {
        private StoredFont _Font = new StoredFont();
        private bool _HighLowAssignment;
        private FibonacciTextMode _TextMode;
        private LineTextAlignment _VTextAlignment;
        private StringAlignment _HTextAlignment;
        private bool _showRunners;

        /// <summary>
        /// Specifies whether to assign the value of the High/Low of current day to corners of the object
        /// </summary>
        /// 
        [XmlSerializable]
        [Category("Fibonacci")]
        [DisplayName("Today High/Low")]
        public bool HighLowAssignment
        {
            get
            {
                return _HighLowAssignment;
            }
            set
            {
                if (_HighLowAssignment != value)
                {
                    _HighLowAssignment = value;
                    if (_HighLowAssignment)
                        StickToNearest = StickMode.None;
                    RaiseRefresh();
                }
            }
        }
        /// <summary>
        /// Gets or sets the text representation of the levels.
        /// </summary>
        [XmlSerializable, Category("Text"), DisplayName("Text Option")]
        public FibonacciTextMode TextMode
        {
            get
            {
                return _TextMode;
            }
            set
            {
                if (_TextMode != value)
                {
                    _TextMode = value;
                    RaiseRefresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets the vertical allignment of text.
        /// </summary>
        [XmlSerializable, Category("Text"), DisplayName("Alignment")]
        public LineTextAlignment VTextAlignment
        {
            get
            {
                return _VTextAlignment;
            }
            set
            {
                if (_VTextAlignment != value)
                {
                    _VTextAlignment = value;
                    RaiseRefresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets the horizontal allignment of text.
        /// </summary>
        [XmlSerializable, Category("Text"), DisplayName("H. Alignment")]
        public StringAlignment HTextAlignment
        {
            get
            {
                return _HTextAlignment;
            }
            set
            {
                if (_HTextAlignment != value)
                {
                    _HTextAlignment = value;
                    RaiseRefresh();
                }
            }
        }

        /// <summary>
        /// Font
        /// </summary>
        [XmlSerializable, Category("Text"), DisplayName("Font")]
        public StoredFont Font
        {
            get
            {
                return _Font;
            }
            set
            {
                if (_Font != value)
                {
                    _Font = value;

                    RaiseRefresh();
                }
            }
        }

        /// <summary>
        /// Indicates whether level values should be displayed on the Y axis.
        /// </summary>
        [XmlSerializable,
         Description("Indicates whether values should be displayed on the Y axis (in a runner)"),
         Category("Appearance"), DisplayName("Show Runners"), DefaultValue(false),
         TypeConverter(typeof(BoolOnOffConverter))]
        public bool ShowRunners
        {
            get { return _showRunners; }
            set
            {
                if (_showRunners != value)
                {
                    _showRunners = value;
                    RaiseRefresh();
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FibonacciRetracements"/> class.
        /// </summary>
        public FibonacciRetracements()
        {
        }

        /// <summary>
        /// Specifies corners, that the object will have.
        /// </summary>
        /// <remarks>Used in base constructor</remarks>
        protected override CornerType Corners =>  CornerType.Rectangle;

        /// <summary>
        /// Custom text for extended Fibonacci lines
        /// </summary>
        /// <remarks>No special processing of texts assigned. User can assignes any string to custom text.</remarks>
        [DisplayName("Custom Text #1"), Category("Fibonacci, Custom Text"), CustomTextProperty]
        public string CustomText0
        {
            get => CustomText[0];
            set => SetCustomText(0, value);
        }

        /// <summary>
        /// Custom text for extended Fibonacci lines
        /// </summary>
        /// <remarks>No special processing of texts assigned. User can assignes any string to custom text.</remarks>
        [DisplayName("Custom Text #2"), Category("Fibonacci, Custom Text"), CustomTextProperty]
        public string CustomText1
        {
            get => CustomText[1];
            set => SetCustomText(1, value);
        }

        /// <summary>
        /// Custom text for extended Fibonacci lines
        /// </summary>
        /// <remarks>No special processing of texts assigned. User can assignes any string to custom text.</remarks>
        [DisplayName("Custom Text #3"), Category("Fibonacci, Custom Text"), CustomTextProperty]
        public string CustomText2
        {
            get => CustomText[2];
            set => SetCustomText(2, value);
        }

        /// <summary>
        /// Custom text for extended Fibonacci lines
        /// </summary>
        /// <remarks>No special processing of texts assigned. User can assignes any string to custom text.</remarks>
        [DisplayName("Custom Text #4"), Category("Fibonacci, Custom Text"), CustomTextProperty]
        public string CustomText3
        {
            get => CustomText[3];
            set => SetCustomText(3, value);
        }

        /// <summary>
        /// Custom text for extended Fibonacci lines
        /// </summary>
        /// <remarks>No special processing of texts assigned. User can assignes any string to custom text.</remarks>
        [DisplayName("Custom Text #5"), Category("Fibonacci, Custom Text"), CustomTextProperty]
        public string CustomText4
        {
            get => CustomText[4];
            set => SetCustomText(4, value);
        }

        /// <summary>
        /// Custom text for extended Fibonacci lines
        /// </summary>
        /// <remarks>No special processing of texts assigned. User can assignes any string to custom text.</remarks>
        [DisplayName("Custom Text #6"), Category("Fibonacci, Custom Text"), CustomTextProperty]
        public string CustomText5
        {
            get => CustomText[5];
            set => SetCustomText(5, value);
        }

        /// <summary>
        /// Custom text for extended Fibonacci lines
        /// </summary>
        /// <remarks>No special processing of texts assigned. User can assignes any string to custom text.</remarks>
        [DisplayName("Custom Text #7"), Category("Fibonacci, Custom Text"), CustomTextProperty]
        public string CustomText6
        {
            get => CustomText[6];
            set => SetCustomText(6, value);
        }

        /// <summary>
        /// Custom text for extended Fibonacci lines
        /// </summary>
        /// <remarks>No special processing of texts assigned. User can assignes any string to custom text.</remarks>
        [DisplayName("Custom Text #8"), Category("Fibonacci, Custom Text"), CustomTextProperty]
        public string CustomText7
        {
            get => CustomText[7];
            set => SetCustomText(7, value);
        }

        void SetCustomText(int n, string value)
        {
            if (CustomText[n] != value)
            {
                CustomText[n] = value;
                RaiseRefresh();
            }
        }

        /// <summary>
        ///  An array of custom texts
        ///</summary>
        [XmlSerializable]
        public string[] CustomText = new string[numbers.Length];

        /// <summary>
        /// Выполняет перекрывание базовой серии.
        /// </summary>
        protected override void UpdateAnchoredSeries(TimeSeriesBase tsb = null)
        {
            if (StickToNearest != StickMode.None)
                HighLowAssignment = false;

            base.UpdateAnchoredSeries(tsb);
        }

        /// <summary>
        /// Display the object on a chart.
        /// </summary>
        /// <param name="g">
        /// Graphics object.
        /// </param>
        protected internal override void Draw(Graphics g)
        {
            if (HighLowAssignment || (StickToNearest != StickMode.None))
            {
                var tsb = GetTimeSeriesBase();
                var contract = ((tsb?.ContractInfo as ContractInfo))?.Contract;
                if (contract?.CurrentPrice != null)
                {
                    if (HighLowAssignment)
                    {
                        if (Math.Abs(Corner1.Y - contract.CurrentPrice.HighPrice) <
                            Math.Abs(Corner1.Y - contract.CurrentPrice.LowPrice))
                        {
                            Corner1.Y = contract.CurrentPrice.HighPrice;
                            Corner2.Y = contract.CurrentPrice.LowPrice;
                        }
                        else
                        {
                            Corner2.Y = contract.CurrentPrice.HighPrice;
                            Corner1.Y = contract.CurrentPrice.LowPrice;
                        }

                    }
                    else
                        DoStickToNearest(tsb);
                }
            }

            var p0 = Point100;
            var p1 = Point0;

            var dy = p0.Y - p1.Y;

            var v0 = StartY;
            var v1 = EndY;
            var dv = v1 - v0;

            using (var pen = LineStyle.Pen.Clone() as Pen)
            {
                for (var i = FirstLevel; i <= LastLevel; i++)
                {
                    if (Multicolor)
                        pen.Color = GetColor(i);

                    if (pen.Color != Color.Transparent)
                    {
                        var deltaY = (float) (dy*Levels[i]);

                        var p1P = new PointF(p0.X, p1.Y + deltaY);
                        var p2P = new PointF(p1.X, p1P.Y);

                        Draw(g, pen, p1P, p2P, LineMode);

                        if (ShowRunners && AxisY != null)
                        {
                            var value = v0 + dv*Levels[i];
                            DrawRunner(g, value, pen.Color, true);
                        }

                        var ct = CustomText[i];

                        if ((TextMode != FibonacciTextMode.None) || !string.IsNullOrEmpty(ct))
                        {
                            float x1 = 0;
                            float x2 = Owner.Chart.WorkingArea.Width;
                            if (LineMode == LineMode.Finite)
                            {
                                x1 = p1P.X + 2;
                                x2 = p2P.X - 2;
                            }
                            else if (LineMode == LineMode.Ray)
                            {
                                if (Corner1.X < Corner2.X)
                                {
                                    x1 = p1P.X + 2;
                                }
                                else
                                {
                                    x1 = 0;
                                    x2 = p1P.X - 2;
                                }
                            }

                            if (x1 > x2)
                            {
                                var xT = x1;
                                x1 = x2;
                                x2 = xT;
                            }

                            x1 = Math.Max(2, x1);
                            x2 = Math.Min(Owner.Chart.WorkingArea.Width - 2, x2);

                            if (x2 - x1 > 10)
                            {
                                var text = "";

                                var label = ct;

                                if (TextMode != FibonacciTextMode.None)
                                {
                                    var value = v0 + dv*Levels[i];
                                    var valuestr = AxisY != null ? AxisY.Format(value, false) : value.ToString();

                                    var levelStr = string.Format("{0} %", Levels[i]*100);
                                    if (TextMode == FibonacciTextMode.CurrentValue)
                                        text += valuestr;
                                    else if (TextMode == FibonacciTextMode.LevelValueAndCurrentValue)
                                        text += levelStr + "  " + valuestr;
                                    else text += levelStr;

                                    if (!string.IsNullOrEmpty(label))
                                        text += " " + label;
                                }
                                else
                                    text = label;

                                DrawText(g, text, pen.Color, x1, x2, p1P.Y);
                            }
                        }
                    }
                }
            }

            DrawCorners(g);
        }

        /// <summary>
        /// Display text on a chart.
        /// </summary>
        /// <param name="g">
        /// Graphics object.
        /// </param>
        /// <param name="text">
        /// Text to display.
        /// </param>
        /// <param name="color">
        /// Text color.
        /// </param>
        /// <param name="x1">
        /// The left X-coordinate of the text area.
        /// </param>
        /// <param name="x2">
        /// The right X-coordinate of the text area.
        /// </param>
        /// <param name="y">
        /// The Y-coordinate of the upper-left corner of the drawn text. .
        /// </param>
        protected void DrawText(Graphics g, string text, Color color, float x1, float x2, float y)
        {
            using (var brush = new SolidBrush(color))
            {
                var size = new SizeF();
                if ((VTextAlignment == LineTextAlignment.Upper) || (HTextAlignment != StringAlignment.Near))
                    size = g.MeasureString(text, Font);

                if (VTextAlignment == LineTextAlignment.Upper)
                    y -= size.Height;

                float x = x1;
                switch (HTextAlignment)
                {
                    case StringAlignment.Near:
                        x = x1;
                        break;
                    case StringAlignment.Far:
                        x = x2 - size.Width;
                        break;
                    case StringAlignment.Center:
                        x = (x1 + x2) / 2 - size.Width / 2;
                        break;
                }

                g.DrawString(text, Font, brush, x, y);
            }
        }

        /// <summary>
        /// Gets the start Y value in chart coordinates
        /// </summary>
        protected virtual double StartY => Corner2.Y;

        /// <summary>
        /// Gets the end Y value in chart coordinates
        /// </summary>
        protected virtual double EndY => Corner1.Y;

        /// <summary>
        ///  Gets the value 100% point in screen coordinates.
        /// </summary>
        protected virtual PointF Point100 => One;

        /// <summary>
        ///  Gets the value 0% point in screen coordinates.
        /// </summary>
        protected virtual PointF Point0 => Two;

        private void DrawRunner(Graphics g, double value, Color color, bool p)
        {
            var graphicsState = g.Save();

            try
            {
                g.ResetClip();

                AxisY.DrawRunner(g, value, color, p);
            }
            finally
            {
                g.Restore(graphicsState);
            }
        }

        ///<summary>
        /// Determines whether the given point belongs to the object.
        /// <param name="Location">
        /// Point.
        /// </param>
        /// <returns>True if the given location belong to the object, false otherwise.</returns> 
        ///</summary>
        public override bool IsTouched(Point Location)
        {
            var p0 = Point100;
            var p1 = Point0;

            var dy = p0.Y - p1.Y;

            for (var i = FirstLevel; i <= LastLevel; i++)
            {
                var deltaY = (float)(dy * Levels[i]);

                var p1P = new PointF(p0.X, p1.Y + deltaY);
                var p2P = new PointF(p1.X, p1P.Y);

                if (IsLineTouched(Location, p1P, p2P, LineMode))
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
            var dy = EndY - StartY;
            return new RectangleF(Corner1.IndexX, (float) (StartY + dy*Levels[index]), 1, 0);
        }
    }
}
