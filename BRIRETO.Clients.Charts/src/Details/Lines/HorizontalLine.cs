/*
 * Models a chart line held at one Y value, drawn as a finite segment, a ray or an infinite line,
 * with an optional text label. Each text property setter calls RaiseRefresh only when the new
 * value differs, and Value writes the same Y to both corners so the line stays level. Draw and
 * IsTouched derive the second point for ray and infinite modes in the same way, from the order of
 * the corners' X. Label placement clips to the chart working area, and a label is dropped when too
 * little room remains.
 */
namespace BRIRETO.Clients.Charts.Details.Lines
{
    using Custom.Colors;
    using System;
    using System.ComponentModel;
    using System.Drawing;


    using WinForms.Classes;

    public class HorizontalLine : Line
    {
        private LineTextMode _TextMode;
        private StringAlignment _HTextAlignment;
        /// <summary>
        /// The label sits below the line unless this is changed to Upper.
        /// </summary>
        private LineTextAlignment _VTextAlignment = LineTextAlignment.Lower;
        private string _Text = string.Empty;

        private StoredFont _Font = new StoredFont();

        public HorizontalLine() {}

        [XmlSerializable]
        [Category("Text")]
        [DisplayName("Text Option")]
        public LineTextMode TextMode
        {
            get { return _TextMode; }
            set
            {
                if (_TextMode != value)
                {
                    _TextMode = value;
                    RaiseRefresh();
                }
            }
        }

        [XmlSerializable]
        [Category("Text")]
        [DisplayName("Alignment")]
        public LineTextAlignment VTextAlignment
        {
            get { return _VTextAlignment; }
            set
            {
                if (_VTextAlignment != value)
                {
                    _VTextAlignment = value;
                    RaiseRefresh();
                }
            }
        }

        [XmlSerializable]
        [Category("Text")]
        [DisplayName("H. Alignment")]
        public StringAlignment HTextAlignment
        {
            get { return _HTextAlignment; }
            set
            {
                if (_HTextAlignment != value)
                {
                    _HTextAlignment = value;
                    RaiseRefresh();
                }
            }
        }

        [XmlSerializable]
        [Category("Text")]
        [DisplayName("Custom Text")]
        public string Text
        {
            get { return _Text; }
            set
            {
                if (_Text != value)
                {
                    _Text = value;
                    RaiseRefresh();
                }
            }
        }

        [XmlSerializable]
        [Category("Text")]
        [DisplayName("Font")]
        public StoredFont Font
        {
            get { return _Font; }
            set
            {
                if (_Font != value)
                {
                    _Font = value;
                    RaiseRefresh();
                }
            }
        }

        protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner)
        {
            // When _TouchedObjectCorner is not -1, the vertical delta is zeroed, so that drag
            // moves horizontally only; with -1 both deltas are passed on.
            base.Drag(deltaX, _TouchedObjectCorner != -1 ? 0 : deltaY, _TouchedObjectCorner);
        }

        protected internal override bool OnScreen
        {
            get
            {
                if (Owner != null)
                {
                    // The fast checks apply only when the line's Y lies within the owner's client
                    // bounds; in every other case the base result is used.
                    if (Owner.ClientBounds.Top <= Bounds.Y)
                    {
                        if (Bounds.Y <= Owner.ClientBounds.Bottom)
                        {
                            if (LineMode == LineMode.Infinite)
                                return true;

                            if (LineMode == LineMode.Ray)
                            {
                                // A ray with Corner1.X <= Corner2.X counts as visible if it starts
                                // left of the right edge; the opposite ray counts as visible if
                                // its right bound is past the left edge.
                                if (Bounds.X < Owner.ClientBounds.Right && Corner1.X <= Corner2.X)
                                    return true;

                                if (Bounds.Right > Owner.ClientBounds.Left && Corner1.X > Corner2.X)
                                    return true;
                            }
                        }
                    }
                }

                return base.OnScreen;
            }
        }

        protected internal override void Draw
            (Graphics g)
        {
            var one = One;
            var two = Two;

            if (LineMode == LineMode.Finite)
                Draw(g, LineStyle.Pen, one, new PointF(two.X, one.Y), LineMode);
            else
            {
                // For ray and infinite modes, a point one unit to the right or left of one, chosen
                // by the order of the corners' X, is passed together with the line mode.
                var horizontalDirection = Corner1.X < Corner2.X ? 1 : -1;
                Draw(g, LineStyle.Pen, one, new PointF(one.X + horizontalDirection, one.Y), LineMode);
            }


            // 3. Drawing text
            if (TextMode != LineTextMode.None)
            {
                float left = 0;
                // Without a narrower span, the label may use the whole working-area width.
                var right = (float)Owner.Chart.WorkingArea.Width;

                if (LineMode == LineMode.Finite)
                {
                    left = one.X + 2;
                    right = two.X - 2;
                }
                else if (LineMode == LineMode.Ray)
                {
                    // A rightward ray keeps the full right edge; a leftward ray spans from 0 to
                    // just left of its start.
                    if (Corner1.X < Corner2.X)
                        left = one.X + 2;
                    else
                    {
                        left = 0;
                        right = one.X - 2;
                    }
                }

                // Reversed corners can give left > right: with one.X = 300 and two.X = 100, a
                // finite line gives left 302 and right 98, which are swapped to 98 and 302.
                if (left > right)
                {
                    var t = left;
                    left = right;
                    right = t;
                }

                // The span is clamped to a 2-unit margin inside the working area. For example,
                // with width 500, a rightward ray at one.X = 495 gives left 497 and right 498, a
                // span of 1.
                left = Math.Max(2, left);
                right = Math.Min(Owner.Chart.WorkingArea.Width - 2, right);

                // Spans of 10 or less are skipped, so no label is drawn in those cases.
                if (right - left > 10f)
                {
                    string str;
                    // The label value comes from Corner1.Y, formatted by the Y axis.
                    var valueOfLine = AxisY.Format(Corner1.Y, false);

                    if (TextMode == LineTextMode.CurrentValue)
                        str = valueOfLine;
                    else if (TextMode == LineTextMode.CustomTextAndCurrentValue)
                        str = Text + " " + valueOfLine;
                    else
                        str = Text;

                    using (Brush textBrush = new SolidBrush(Color))
                    {
                        var vTextPos = One.Y;
                        var size = new SizeF();

                        // MeasureString runs only when the size is used; with Lower and Near
                        // alignment, size stays empty at zero.
                        if (VTextAlignment == LineTextAlignment.Upper || HTextAlignment != StringAlignment.Near)
                            size = g.MeasureString(str, Font);

                        if (VTextAlignment == LineTextAlignment.Upper)
                            vTextPos -= size.Height;

                        var hTextPos = left;

                        switch (HTextAlignment)
                        {
                            case StringAlignment.Near:
                                hTextPos = left;
                                break;
                            case StringAlignment.Far:
                                hTextPos = right - size.Width;
                                break;
                            case StringAlignment.Center:
                                // Centering example: with left 100, right 300 and a text width of
                                // 50, the label starts at 200 - 25 = 175.
                                hTextPos = (left + right) / 2 - size.Width / 2;
                                break;
                        }

                        g.DrawString(str, Font, textBrush, hTextPos, vTextPos);
                    }
                }
            }
            // Corners are drawn after the label, so they appear on top of it.
            DrawCorners(g);
        }


        public override bool IsTouched(Point Location)
        {
            if (LineMode == LineMode.Finite)
            {
                return base.IsTouched(Location);
            }

            // This uses the same direction rule as Draw, so hit testing follows the drawn ray or
            // line.
            var horizontalDirection = Corner1.X < Corner2.X ? 1 : -1;

            return IsLineTouched(Location, One, new PointF(One.X + horizontalDirection, One.Y), LineMode);
        }

        public override RectangleF GetLine(int index)
        {
            // The index is not used; the result always holds Corner1's IndexX and Y, with width 1
            // and height 0.
            return new RectangleF(Corner1.IndexX, (float)Corner1.Y, 1, 0);
        }

        [Browsable(true), Category("Data")]
        [TypeConverter(typeof(PriceConverter))]
        public double Value
        {
            get { return Corner1.Y; }
            set
            {
                // The comparison reads the current Y through the getter, which is Corner1.Y.
                if (Value != value)
                {
                    Corner1.Y = value;
                    // Both corners are written so the line remains horizontal after the value
                    // changes.
                    Corner2.Y = value;
                    RaiseRefresh();
                }
            }

        }
    }
}
