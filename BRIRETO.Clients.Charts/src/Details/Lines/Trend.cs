/*
 * Fits a straight line with LinearAnalyze to the anchored series' values between the two corners.
 * It draws that line with two band lines offset above and below by Sigmas times the fit's
 * estimated error. Drawing recomputes the corner values from the fit and stores the offset in
 * Delta, so the tooltip, the hit test and GetLine reflect the last draw. Band pen settings live in
 * BandLineStyle, just as the center line's live in LineStyle.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using BRIRETO.Common;
using System.ComponentModel;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Details.Lines {
    public class Trend : Line {
        double _Delta;
        /// <summary>
        /// Band half-width in multiples of the estimated error; the tooltip divides Delta by it to
        /// show the error itself.
        /// </summary>
        double _Sigmas = 2;

        [Editor(typeof(LineWidthEditor), typeof(UITypeEditor)), TypeConverter(typeof(LineWidthConverter))]
        [Category("Band Line"), DisplayName("Width")]
        [XmlSerializable]
        public int BandWidth {
            get { return this.BandLineStyle.Width; }
            set { this.BandLineStyle.Width = value; RaiseRefresh(); }
        }

        [Editor(typeof(LineStyleEditor), typeof(UITypeEditor)), Category("Band Line"), DisplayName("Style"), TypeConverter(typeof(DashStyleConverter))]
        [XmlSerializable]
        public DashStyle BandStyle {
            get { return this.BandLineStyle.Style; }
            set { this.BandLineStyle.Style = value; RaiseRefresh(); }
        }

        [Category("Band Line"), DisplayName("Color")]
        [XmlSerializable]
        public StoredColor BandColor {
            get { return this.BandLineStyle.Color; }
            set { this.BandLineStyle.Color = value; RaiseRefresh(); }
        }

        [XmlSerializable]
        public double Sigmas {
            get { return _Sigmas; }
            set {
                if (_Sigmas != value) {
                    _Sigmas = value;
                    RaiseRefresh();
                }
            }
        }

        [Browsable(false)]
        public double Delta {
            get { return _Delta; }
        }

        [XmlSerializable]
        public LineProperties BandLineStyle = new LineProperties(System.Drawing.Color.Gray, 0, DashStyle.Dot);

        protected internal override string Tooltip {
            get { return base.Tooltip + string.Format("\nStdDev: {0:f4}", Delta / Sigmas); }
            set { base.Tooltip = value; }
        }

        protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner) {
            base.Drag(deltaX, deltaY, _TouchedObjectCorner);
        }

        protected internal override void Draw(Graphics g) {
            // Without anchored data there is nothing to fit, so the line is drawn as placed and
            // Delta keeps its last value.
            if (this.AnchoredSeries == null || this.AnchoredSeries.DataSeries.Count == 0) {
                base.Draw(g);
                return;
            }

            int iStart1 = AnchoredSeries.DataSeries.Find(Corner1.IndexX, true).LocalX;
            int iEnd1 = AnchoredSeries.DataSeries.Find(Corner2.IndexX, true).LocalX;

            // Orders the two local indices and clamps both into 0..Count-1, so corners dragged
            // past either end of the data still give a valid range.
            int iStart = Math.Min(iStart1, iEnd1);
            int iEnd = Math.Max(iStart1, iEnd1);
            iStart = Math.Min(iStart, AnchoredSeries.DataSeries.Count - 1);
            iEnd = Math.Min(iEnd, AnchoredSeries.DataSeries.Count - 1);
            iStart = Math.Max(iStart, 0);
            iEnd = Math.Max(iEnd, 0);

            int iCount = iEnd - iStart + 1;
            // With fewer than three points there is no band: the line joins the data values at the
            // two ends and Delta becomes 0.
            if (iCount < 3) {
                _Delta = 0;
                Corner1.Y = AnchoredSeries[iStart];
                Corner2.Y = AnchoredSeries[iEnd];
                base.Draw(g);
                return;
            }
            LinearAnalyze La = new LinearAnalyze();
            // An even count is cut by one so the fit always gets an odd number of points. For
            // iStart 10 and iEnd 15, six points become five, indices 10 through 14.
            if (iCount % 2 == 0)
                --iCount;

            La.Setup(iCount);
            double[] Data = new double[iCount];
            for (int i = 0; i < iCount; ++i)
                Data[i] = AnchoredSeries.DataSeries[iStart + i][AnchoredSeries.YIndex];

            La.Analyze(Data);

            // Overwrites the corner values with the fit evaluated at offsets 0 and iEnd - iStart,
            // so the drawn line follows the data whatever Y the corners were given.
            Corner1.Y = La.y(0);
            Corner2.Y = La.y(iEnd - iStart);

            double DeltaInBandValues = Sigmas * La.EstimateError();
            this._Delta = DeltaInBandValues;
            // Delta stays in value units; only this local copy becomes a pixel offset, taken as
            // absolute so the plus and minus bands mirror each other.
            DeltaInBandValues = Math.Abs(AxisY.ValueToPixelsDelta(DeltaInBandValues));
            base.Draw(g);
            // Each band is the center line shifted vertically by the offset and drawn in the same
            // mode, so it is clipped or extended like the center.
            Draw(g, BandLineStyle.Pen, new PointF(One.X, (float)(One.Y + DeltaInBandValues)), new PointF(Two.X, (float)(Two.Y + DeltaInBandValues)), LineMode);
            Draw(g, BandLineStyle.Pen, new PointF(One.X, (float)(One.Y - DeltaInBandValues)), new PointF(Two.X, (float)(Two.Y - DeltaInBandValues)), LineMode);
        }

        public override bool IsTouched(Point Location) {
            // The sign of the offset does not matter because both shifted lines are tested; the
            // center line is tested last through the base.
            double DeltaInBandValues = this.AxisY.ValueToPixelsDelta(_Delta);
            if (IsLineTouched(Location, new PointF(One.X, (float)(One.Y + DeltaInBandValues)), new PointF(Two.X, (float)(Two.Y + DeltaInBandValues)), LineMode))
                return true;
            if (IsLineTouched(Location, new PointF(One.X, (float)(One.Y - DeltaInBandValues)), new PointF(Two.X, (float)(Two.Y - DeltaInBandValues)), LineMode))
                return true;

            return base.IsTouched(Location);
        }

        public override RectangleF GetLine(int index) {
            RectangleF oRect = base.GetLine(index);
            // Index 1 shifts the line down and index 2 shifts it up by Delta in value units, in
            // the same order as TrendDown and TrendUp in LineNames; any other index gives the
            // center.
            if (index == 1) {
                oRect.Y -= (float)_Delta;
            }
            else if (index == 2) {
                oRect.Y += (float)_Delta;
            }
            return oRect;
        }

        public override System.Collections.Generic.IEnumerable<ExpressionName> LineNames {
            get {
                // Yields three names, center then down then up, each bound to this object; the two
                // bands share BandColor.
                yield return new ExpressionName("TrendCenter(" + ID + ")", (System.Drawing.Color)this.Color, this);
                yield return new ExpressionName("TrendDown(" + ID + ")", (System.Drawing.Color)this.BandColor, this);
                yield return new ExpressionName("TrendUp(" + ID + ")", (System.Drawing.Color)this.BandColor, this);
            }
        }

        protected internal override bool AnchorsRequired {
            get { return true; }
        }

    }
}
