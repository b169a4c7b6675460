/*
 * Draws a chart line between two corner points in one of three modes: a bounded segment, a ray
 * extended past the second point, or a line extended both ways. Its pen settings live in one
 * LineProperties object, which the designer-visible properties read and write. Before painting,
 * Intersect clips or extends the pixel endpoints to the owner's working area. Hit testing and the
 * on-screen check branch on the same LineMode, and each pen setter writes into LineStyle and then
 * calls RaiseRefresh.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Common;
using System.ComponentModel;

namespace BRIRETO.Clients.Charts.Details.Lines {
    public class Line : DrawingObject, ILineProvider {
        /// <summary>
        /// Defaults to Ray, so a new line is extended beyond its second point until the mode is
        /// changed.
        /// </summary>
        private LineMode _LineMode = LineMode.Ray;

        [Editor(typeof(LineWidthEditor), typeof(UITypeEditor)), TypeConverter(typeof(LineWidthConverter))]
        [Category("Appearance"), DisplayName("Width")]
        [XmlSerializable]
        public int Width {
            get { return this.LineStyle.Width; }
            set { this.LineStyle.Width = value; RaiseRefresh(); }
        }

        [Editor(typeof(LineStyleEditor), typeof(UITypeEditor)), Category("Appearance"), DisplayName("Style"), TypeConverter(typeof(DashStyleConverter))]
        [XmlSerializable]
        public DashStyle Style {
            get { return this.LineStyle.Style; }
            set { this.LineStyle.Style = value; RaiseRefresh(); }
        }

        [Category("Appearance"), RefreshProperties(RefreshProperties.All)]
        [XmlSerializable]
        public StoredColor Color {
            get { return this.LineStyle.Color; }
            set { this.LineStyle.Color = value; RaiseRefresh(); }
        }

        [DisplayName("Start Cap"), Category("Appearance"), TypeConverter(typeof(LineCapConverter))]
        public LineCap StartCap {
            get { return this.LineStyle.StartCap; }
            set { this.LineStyle.StartCap = value; RaiseRefresh(); }
        }

        [DisplayName("End Cap"), Category("Appearance"), TypeConverter(typeof(LineCapConverter))]
        public LineCap EndCap {
            get { return this.LineStyle.EndCap; }
            set { this.LineStyle.EndCap = value; RaiseRefresh(); }
        }
        [XmlSerializable]
        public LineProperties LineStyle = new LineProperties(System.Drawing.Color.Gray);
        protected internal override string Tooltip {
            get {
                // Appends one line per corner with its formatted timestamp and its value to four
                // decimals, for example 12.5 shows as 12.5000.
                return base.Tooltip + "\n" + string.Format("{0}: {1:f4}\n{2}: {3:f4}", FormatTimestamp(Corner1.IndexPoint.Timestamp), Corner1.Y, FormatTimestamp(Corner2.IndexPoint.Timestamp), Corner2.Y);
            }
            set {
                base.Tooltip = value;
            }
        }

        [XmlSerializable, DisplayName("Mode"), Category("Appearance")]
        public LineMode LineMode {
            get { return _LineMode; }
            set {
                // Refreshes only on a real change, so assigning the current mode causes no redraw.
                if (_LineMode != value) {
                    _LineMode = value;
                    RaiseRefresh();
                }
            }
        }

        protected internal override bool OnScreen {
            get {
                // A segment's extent is its own Bounds, so it is visible only if that box meets
                // the owner's client area. Rays and infinite lines can cross the area while their
                // corners lie outside, so they defer to the base check.
                if(LineMode == LineMode.Segment) {
                    return (Owner != null) ? Owner.ClientBounds.IntersectsWith(Bounds) : false;
                }
                return base.OnScreen;
            }
        }

        private static PointF IntersectHorizontal(PointF one, PointF two, float y_line) {
            // When the two Y values are equal within 0.01, the line is taken as parallel to the
            // edge. float.MinValue as X puts the result outside any bounds, so Intersect's
            // Contains test rejects it.
            if (GFTools.EqualDouble(one.Y, two.Y, 0.01))
                return new PointF(float.MinValue, y_line);
            // Solves the two-point line for X at y_line. For one (0,0), two (10,20) and y_line 5,
            // this gives 10/20 * 5 + 0 = 2.5.
            float x_line = (two.X - one.X) / (two.Y - one.Y) * (y_line - one.Y) + one.X;
            return new PointF(x_line, y_line);
        }

        private static PointF IntersectVertical(PointF one, PointF two, float x_line) {
            if (GFTools.EqualDouble(one.X, two.X, 0.01))
                return new PointF(x_line, float.MinValue);
            // Mirrors IntersectHorizontal with the axes swapped: the result carries float.MinValue
            // as Y for a vertical line, else the Y where it crosses x_line.
            float y_line = (two.Y - one.Y) / (two.X - one.X) * (x_line - one.X) + one.Y;
            return new PointF(x_line, y_line);
        }

        private static float vectorLen(PointF o, PointF t) {
            return (float)Math.Sqrt((o.X - t.X) * (o.X - t.X) + (o.Y - t.Y) * (o.Y - t.Y));
        }

        /// <summary>
        /// Replaces the endpoints with points where the line through them meets the edges of
        /// bounds. An endpoint moves when it lies outside or its infinite flag is set. With the
        /// flag set it can move past its original position; otherwise it is only pulled inward.
        /// With fewer than two edge crossings, both points stay unchanged.
        /// </summary>
        internal static void Intersect(ref PointF one, ref PointF two, RectangleF bounds, bool infinite_one, bool infinite_two) {
            PointF iTop = IntersectHorizontal(one, two, bounds.Top);
            // Bottom and right use the edge minus one because RectangleF.Contains excludes its
            // right and bottom edges; without this, crossings there would always be rejected.
            PointF iBottom = IntersectHorizontal(one, two, bounds.Bottom - 1);
            PointF iLeft = IntersectVertical(one, two, bounds.Left);
            PointF iRight = IntersectVertical(one, two, bounds.Right - 1);
            System.Collections.Generic.List<PointF> list = new System.Collections.Generic.List<PointF>(2);
            if (bounds.Contains(iLeft))
                list.Add(iLeft);
            // Skips a crossing equal to one already added, which happens when the line passes
            // exactly through a corner of bounds.
            if (bounds.Contains(iTop) && iLeft != iTop)
                list.Add(iTop);
            if (bounds.Contains(iBottom) && iBottom != iLeft)
                list.Add(iBottom);
            if (bounds.Contains(iRight) && iRight != iTop && iRight != iBottom)
                list.Add(iRight);
            if (list.Count >= 2) {
                PointF o, t;
                o = one;
                t = two;
                if (!bounds.Contains(o) || infinite_one) {
                    // Sorts candidates so the one farthest from two comes first, making the match
                    // the far end of the visible part on one's side.
                    list.Sort((x, y) => vectorLen(y, t).CompareTo(vectorLen(x, t)));
                    // Keeps only crossings lying in the same direction from two as one does.
                    // Unless one is infinite, the crossing must also be no farther from two than
                    // one was, so a finite end is never extended.
                    int index = list.FindIndex(x => Math.Sign(o.X - t.X) == Math.Sign(x.X - t.X)
                                                    && Math.Sign(o.Y - t.Y) == Math.Sign(x.Y - t.Y)
                                                    && (infinite_one || vectorLen(x, t) <= vectorLen(o, t)));
                    if (index > -1) {
                        one = list[index];
                        // Removing the chosen crossing stops the search for two from reusing it.
                        list.RemoveAt(index);
                    }
                }
                if (!bounds.Contains(t) || infinite_two) {
                    // Measures from the original one held in o, not the updated one, and mirrors
                    // the test above: the crossing must lie in the direction from one toward two.
                    list.Sort((x, y) => vectorLen(y, o).CompareTo(vectorLen(x, o)));
                    int index = list.FindIndex(x => Math.Sign(o.X - t.X) == Math.Sign(o.X - x.X)
                                                    && Math.Sign(o.Y - t.Y) == Math.Sign(o.Y - x.Y)
                                                    && (infinite_two || vectorLen(o, x) <= vectorLen(o, t)));
                    if (index > -1) {
                        two = list[index];
                    }
                }
            }
        }
        public void Draw(Graphics g, Pen Pen, PointF One, PointF Two, LineMode LineMode) {
            // The clipping area starts at the origin with the chart's working-area width and the
            // owner's physical height, so One and Two must be in those pixel coordinates.
            RectangleF clientBounds =  new RectangleF(0, 0, Owner.Chart.WorkingArea.Width, Owner.PhysicalHeight);
            PointF one = One, two = Two;
            // Infinite extends both ends, Ray only the second, and Segment neither, though a
            // segment is still clipped to the area.
            Intersect(ref one, ref two, clientBounds, LineMode == LineMode.Infinite, LineMode != LineMode.Segment);
            // If neither endpoint lies in the area after clipping, nothing is drawn.
            if (!clientBounds.Contains(one) && !clientBounds.Contains(two))
                return;
            g.DrawLine(Pen, one, two);
        }

        public override bool IsTouched(Point Location) {
            // Segments use the base hit test; rays and infinite lines pass their mode to
            // IsLineTouched.
            if(LineMode == LineMode.Segment)
                return base.IsTouched(Location);
            return IsLineTouched(Location, One, Two, LineMode);
        }

        protected internal override void Draw(Graphics g) {
            PointF oone, otwo;
            // Nothing is drawn, not even by the base, unless both pixel points pass IsValidPoint.
            // The assignments inside the condition read One and Two once each.
            if (IsValidPoint(oone = One) && IsValidPoint(otwo = Two)) {
                Draw(g, this.LineStyle.Pen, oone, otwo, LineMode);
                base.Draw(g);
            }
        }
        public virtual RectangleF GetLine(int index) {
            // Packs the line as a start point plus deltas in index and value units rather than as
            // a true rectangle: X and Y come from Corner1, and Width and Height are Corner2 minus
            // Corner1. The index is ignored here.
            return new RectangleF((float)Corner1.IndexX, (float)Corner1.Y, (float)(Corner2.IndexX - Corner1.IndexX), (float)(Corner2.Y - Corner1.Y));
        }

        [Browsable(false)]
        public virtual System.Collections.Generic.IEnumerable<ExpressionName> LineNames {
            // Yields a single expression named after the ID and colored with the line's pen color.
            get { yield return new ExpressionName("Line(" + ID + ")", (System.Drawing.Color)this.LineStyle.Color, this); }
        }
    }
}
