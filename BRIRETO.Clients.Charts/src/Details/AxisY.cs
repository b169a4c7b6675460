/*
 * Computes and paints the vertical value scale of one chart area. It converts between data values
 * and pixel positions, picks a range, step and label list from the visible auto-zoom series and
 * drawing objects, and draws the labels and the coloured runner boxes. Fixed bounds are kept in
 * the area profile's primary or secondary axis settings, and changing them queues one asynchronous
 * relabel on the chart's UI thread. Draw also relabels synchronously before painting. The left and
 * right axes of an area are linked through PairedAxis: an axis without its own auto-zoom series
 * copies or adapts the grid of the other, and after relabeling an axis asks a paired axis without
 * series to relabel as well.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.Charts.Details
{
    public class AxisY : Axis
    {
        /// <summary>
        /// Values whose magnitude reaches this are skipped when scanning data, and its positive and
        /// negative forms seed the running minimum and maximum.
        /// </summary>
        public const double MaxAxisValue = 1e12;
        /// <summary>
        /// Fraction of the current bound span that one Scroll call moves; for bounds 100..120 one
        /// call moves 2.
        /// </summary>
        private const double ScrollStep = 0.1;
        public readonly AxisType AxisType;
        public readonly List<LabelY> Labels = new List<LabelY>();
        /// <summary>
        /// When above zero, bounds are rounded to multiples of this, each data value is padded by
        /// it on both sides, and Snap rounds to it.
        /// </summary>
        public double MinStep;
        /// <summary>
        /// A negative value makes the precise Format path use PreciseFractionalFormat instead of
        /// the precise format string.
        /// </summary>
        public int PriceFormat;
        public int PriceMultiplier;
        internal readonly Area Area;
        /// <summary>
        /// When set, it replaces FormatString in the non-precise Format path; AdjustLabels may copy
        /// it from the paired axis.
        /// </summary>
        internal FormatDelegate Formatter;
        /// <summary>
        /// Font height plus one pixel, refreshed on each Draw; Draw uses it to centre labels and to
        /// keep them from overlapping.
        /// </summary>
        internal float LabelHeight;
        private double _interval;
        /// <summary>
        /// Kept in step with _preciseFormatString by the FormatString setter; AdjustLabels picks
        /// the decimal count.
        /// </summary>
        private string _formatString = "N1";
        private int _labelWidth;
        private string _preciseFormatString = "N2";
        /// <summary>
        /// True while an AdjustLabels call is queued, so that further PostAdjustLabels calls add
        /// nothing; AdjustLabels clears it first thing.
        /// </summary>
        private bool _postAdjLabelsSent;
        /// <summary>
        /// Data range found by the last AdjustLabels before padding and rounding; incremental
        /// passes only widen it, and the zero-crossing alignment compares against _realMin.
        /// </summary>
        private double _realMax;
        private double _realMin;
        /// <summary>
        /// Master series LastVisible seen by the last pass; substituted for limitFrom when a caller
        /// passes int.MaxValue.
        /// </summary>
        private int _lastAdjustedLen = -1;

        internal AxisY(Area Owner, AxisType AxisType)
        {
            Area = Owner;
            this.AxisType = AxisType;
            // A first width guess from the text "88", used until AdjustLabels measures real
            // labels.
            _labelWidth = TextRenderer.MeasureText("88", Font).Width;
        }

        /// <summary>
        /// Distance between neighbouring labels, set by AdjustLabels; a paired axis copies it when
        /// it takes over this axis's grid.
        /// </summary>
        public double Interval
        {
            get { return _interval; }
            set
            {
                if (_interval != value)
                {
                    _interval = value;
                }
            }
        }

        /// <summary>
        /// A fixed lower edge kept in the profile settings; NaN means the edge is automatic. The
        /// getter rounds to MinStep, so 10.07 with MinStep 0.25 reads as 10.0. Assigning a new
        /// value copies it to the paired axis when the axes are synchronized, then queues a full
        /// relabel.
        /// </summary>
        public double LowerBound
        {
            get
            {
                if (MinStep > 0)
                    return Math.Round(Settings.LowerBound / MinStep)*MinStep;
                return Settings.LowerBound;
            }
            set
            {
                if (GFTools.EqualDouble(Settings.LowerBound, value))
                    return;
                Settings.LowerBound = value;
                if (Area.AreaProfile.SynchronizedAxes)
                    PairedAxis.LowerBound = value;
                PostAdjustLabels(int.MinValue, int.MaxValue);
            }
        }

        /// <summary>
        /// The upper counterpart of LowerBound, with the same rounding, mirroring and queued
        /// relabel.
        /// </summary>
        public double UpperBound
        {
            get
            {
                if (MinStep > 0)
                    return Math.Round(Settings.UpperBound/MinStep)*MinStep;
                return Settings.UpperBound;
            }
            set
            {
                if (GFTools.EqualDouble(Settings.UpperBound, value))
                    return;
                Settings.UpperBound = value;
                if (Area.AreaProfile.SynchronizedAxes)
                    PairedAxis.UpperBound = value;
                PostAdjustLabels(int.MinValue, int.MaxValue);
            }
        }

        /// <summary>
        /// The left axis reads the profile's PrimaryAxis; any other axis type reads SecondaryAxis.
        /// </summary>
        private AxisSettings Settings
        {
            get
            {
                return AxisType == AxisType.Left ? Area.AreaProfile.PrimaryAxis : Area.AreaProfile.SecondaryAxis;
            }
        }

        public double Minimum { get; private set; }

        /// <summary>
        /// Minimum starts at 0 and Maximum at 20, so the pixel conversions work before the first
        /// AdjustLabels; only AdjustLabels changes them afterwards.
        /// </summary>
        public double Maximum { get; private set; } = 20;

        /// <summary>
        /// History series and series without contract info use the plain axis format. Otherwise the
        /// contract's price format is used, overridden by the user's stored format for the symbol
        /// plus the profile's extra fractional digits. If there is no user format and the contract
        /// format is negative, the text falls back to the precise axis formats.
        /// </summary>
        public string FormatForDataBox(double value, TimeSeriesBase timeSeries)
        {
            if (timeSeries is HistoryTimeSeries || timeSeries.ContractInfo == null)
                return Format(value, false);
            var cpfUser = Global.GlobalConfig.QuoteCustomPriceFormat[timeSeries.ContractInfo.Symbol];
            var cpfQuote = new ContractPriceFormat(timeSeries.ContractInfo.Symbol);
            if (cpfUser != null)
            {
                cpfQuote.CustomMultiplier = cpfUser.Multiplier;
                if (cpfUser.Format > 0)
                    cpfQuote.CustomFormat = cpfUser.Format + Area.AreaProfile.Profile.AdditionalFractionalDigits;
            }
            else if (cpfQuote.Format < 0)
            {
                cpfQuote = null;
            }
            else
            {
                cpfQuote.CustomFormat = cpfQuote.Format + Area.AreaProfile.Profile.AdditionalFractionalDigits;
            }

            if (cpfQuote != null)
                return cpfQuote.PriceToString(cpfQuote.Contract, value);
            if (!(timeSeries is VolumeSeries) && GFTools.EqualDouble(MinStep, 0) && PriceFormat >= 0)
                return value.ToString(_preciseFormatString);
            return PreciseFractionalFormat(value);
        }

        /// <summary>
        /// The precise path applies only when MinStep is zero; otherwise Formatter, or FormatString
        /// when Formatter is null, decides the text.
        /// </summary>
        public string Format(double value, bool morePrecise)
        {
            if (morePrecise && GFTools.EqualDouble(MinStep, 0))
            {
                if (PriceFormat < 0)
                    return PreciseFractionalFormat(value);
                return value.ToString(_preciseFormatString);
            }
            if (Formatter == null)
                return value.ToString(FormatString);
            return Formatter(value);
        }

        public string FormatString
        {
            get { return _formatString; }
            // Each new format string also sets the precise variant through
            // Tools.MorePreciseFormat, so the pair stays consistent.
            protected set
            {
                _formatString = value;
                _preciseFormatString = Tools.MorePreciseFormat(FormatString);
            }
        }

        private string PreciseFractionalFormat(double value)
        {
            return new PriceInternPrecise(PriceFormat, PriceMultiplier, MinStep, value).ToString();
        }

        #region Internal

        public override Font Font
        {
            get { return Area.Chart.CurrentProfile.Grid.LabelFont; }
        }

        public override Color FontColor
        {
            get { return Area.Chart.CurrentProfile.Grid.LabelColor; }
        }

        public int LabelWidth
        {
            get { return _labelWidth; }
        }

        /// <summary>
        /// Pixels per value unit: a 200 px tall area showing 100..120 gives 10 px per unit.
        /// </summary>
        internal float Scale
        {
            get { return (float) (Area.PhysicalHeight/(Maximum - Minimum)); }
        }

        /// <summary>
        /// Offset from the top of the area, where Maximum sits; in the 100..120, 10 px example the
        /// value 118 maps to 20.
        /// </summary>
        public float ValueToPixels(double value)
        {
            return (float) ((Maximum - value)*Scale);
        }

        /// <summary>
        /// Measured from the bottom: Minimum maps to PhysicalY plus PhysicalHeight and Maximum maps
        /// to PhysicalY.
        /// </summary>
        public float ValueToClient(double value)
        {
            return (float) ((Minimum - value)*Scale + Area.PhysicalHeight + Area.PhysicalY);
        }

        /// <summary>
        /// Negated because screen y grows downward while values grow upward.
        /// </summary>
        public float ValueToPixelsDelta(double delta)
        {
            return (float) (-delta*Scale);
        }

        public bool Inside(double value)
        {
            return Minimum <= value && value <= Maximum;
        }

        /// <summary>
        /// Inner band with 5% trimmed from each end; for 100..120 it is 101..119.
        /// CheckAndAdjustLabels uses it to decide when to rescale.
        /// </summary>
        public bool InsideWorkingZone(double value)
        {
            var edgeOffset = (Maximum - Minimum)*0.05;
            return Minimum + edgeOffset <= value && value <= Maximum - edgeOffset;
        }

        /// <summary>
        /// Gives the value span for a pixel distance without the sign flip used in
        /// ValueToPixelsDelta.
        /// </summary>
        public double PixelsToValueDelta(float deltaY)
        {
            return (Maximum - Minimum)*deltaY/Area.PhysicalHeight;
        }

        /// <summary>
        /// Takes a client y, rounds the value it stands for to the nearest MinStep multiple and
        /// returns that value's client y again.
        /// </summary>
        public float Snap(float value)
        {
            if (MinStep > 0)
            {
                var y = PixelsToValue(value);
                y = Math.Round(y/MinStep)*MinStep;
                return ValueToPixels(y) + Area.PhysicalY;
            }
            return value;
        }

        /// <summary>
        /// Inverse of ValueToPixels plus PhysicalY: y equal to PhysicalY gives Maximum, and y at
        /// PhysicalY plus PhysicalHeight gives Minimum.
        /// </summary>
        public double PixelsToValue(float Y)
        {
            return Maximum - (Maximum - Minimum)*(Y - Area.PhysicalY)/Area.PhysicalHeight;
        }

        internal override void Draw(Graphics g)
        {
            Draw(g, AxisType);
        }

        /// <summary>
        /// Relabels first, then moves the origin into the axis margin and half a label height up so
        /// each label centres on its value.
        /// </summary>
        internal void Draw(Graphics g, AxisType axisType)
        {
            if (!Visible)
                return;
            // Relabeling here uses the full range, so the labels drawn below always match the
            // current Minimum and Maximum.
            AdjustLabels();
            // Labels run upward from Minimum. A label is drawn only if it lies strictly above the
            // last drawn label's top, so a label exactly at Minimum is not drawn.
            var nextLabelY = ValueToPixels(Minimum);
            var tg = g.Transform;
            try
            {
                LabelHeight = Font.GetHeight(g) + 1;
                if (axisType == AxisType.Left)
                    g.TranslateTransform(Area.Chart.WorkingArea.Width, -LabelHeight/2);
                else
                    g.TranslateTransform(-Area.Chart.WorkingArea.Left + 3, -LabelHeight/2);
                foreach (var label in Labels)
                {
                    if (!string.IsNullOrEmpty(label.Text) || !string.IsNullOrEmpty(label.pnlText))
                    {
                        var y = ValueToPixels(label.Position);
                        if (y < nextLabelY)
                        {
                            label.Draw(g);
                            //draw only non-overlapped label
                            nextLabelY = y - LabelHeight; //avoids overlapping labels
                        }
                    }
                }
            }
            finally
            {
                // Restores the caller's transform even if drawing a label throws.
                g.Transform = tg;
            }
        }

        internal void DrawRunner(Graphics graphics, double value, Color color, bool precise)
        {
            DrawRunner(graphics, value, color, precise, Area.Chart.BackColor);
        }

        /// <summary>
        /// Values are shown for the All and Values settings, and on every area except the first for
        /// any setting other than None.
        /// </summary>
        internal bool ValuesVisible
        {
            get
            {
                var axisY = AxisType == AxisType.Left
                    ? Area.Chart.CurrentProfile.PrimaryContextAxisY
                    : Area.Chart.CurrentProfile.SecondaryContextAxisY;
                return axisY == ContextAxisY.All || axisY == ContextAxisY.Values ||
                       (axisY != ContextAxisY.None && Area != Area.Chart.Areas[0]);
            }
        }

        /// <summary>
        /// Profit-and-loss text appears only on the first area, and only for the All or PnL
        /// settings.
        /// </summary>
        internal bool PnLVisible
        {
            get
            {
                var axisY = AxisType == AxisType.Left
                    ? Area.Chart.CurrentProfile.PrimaryContextAxisY
                    : Area.Chart.CurrentProfile.SecondaryContextAxisY;
                return (axisY == ContextAxisY.All || axisY == ContextAxisY.PnL) && Area == Area.Chart.Areas[0];
            }
        }

        /// <summary>
        /// Draws a filled box with the value and/or profit-and-loss text at the value's height.
        /// Nothing is drawn when the value is outside the visible range, the axis is hidden or the
        /// colour is transparent or empty.
        /// </summary>
        internal void DrawRunner(Graphics graphics, double value, Color color, bool precise, Color textColor)
        {
            if (!Inside(value))
                return;
            if (!Visible)
                return;
            if (color == Color.Transparent || color == Color.Empty)
                return;
            var valueText = ValuesVisible ? Format(value, precise) : string.Empty;
            var pnlText = PnLVisible ? Area.Chart.GetAxisPnL(this, value) : string.Empty;
            // The box height comes from the value text, or from the profit-and-loss text when no
            // value is shown.
            var size = graphics.MeasureString(string.IsNullOrEmpty(valueText) ? pnlText : valueText, Font);
            var height = size.Height;
            using (Brush brush = new SolidBrush(color))
            {
                // The box spans the whole margin width; its top is rounded up to a whole pixel.
                var rect = new RectangleF(AxisType == AxisType.Left ? Area.Chart.WorkingArea.Width : -Area.Chart.WorkingArea.Left + 3, (float) Math.Ceiling(ValueToPixels(value) - height/2),
                    CommonLabelWidth, height);
                graphics.FillRectangle(brush, rect);
                // A text colour that would vanish against the box is replaced by the chart
                // background colour.
                if (textColor == Color.Transparent || textColor == Color.Empty || textColor == color)
                    textColor = Area.Chart.BackColor;
                var point = new PointF(rect.X - 1, -height/2);
                using (Brush txtBrush = new SolidBrush(textColor))
                {
                    if (!string.IsNullOrEmpty(valueText))
                        LabelY.DrawLabel(graphics, valueText, this, txtBrush, value, AxisType, point);
                    if (!string.IsNullOrEmpty(pnlText))
                    {
                        var axisType = AxisType;
                        // When both texts are shown, the profit-and-loss text is passed with the
                        // opposite axis type, which is how LabelY.DrawLabel places it apart from
                        // the value.
                        if (ValuesVisible)
                            axisType = AxisType == AxisType.Left ? AxisType.Right : AxisType.Left;
                        LabelY.DrawLabel(graphics, pnlText, this, txtBrush, value, axisType, point);
                    }
                }
            }
        }

        /// <summary>
        /// Width of the margin beside the working area, less 3 px: on the right of it for the left
        /// axis and on the left of it otherwise.
        /// </summary>
        internal int CommonLabelWidth
        {
            get
            {
                return AxisType == AxisType.Left
                    ? Area.Chart.ClientSize.Width - Area.Chart.WorkingArea.Right - 3
                    : Area.Chart.WorkingArea.Left - 3;
            }
        }

        /// <summary>
        /// Queues a single AdjustLabels on the chart's UI thread. Calls made while one is queued
        /// are dropped, along with their limits. Nothing is queued before the chart control is
        /// created.
        /// </summary>
        internal void PostAdjustLabels(int limitFrom, int limitTo)
        {
            if (_postAdjLabelsSent)
                return;
            if (!Area.Chart.Created)
                return;
            _postAdjLabelsSent = true;
            Area.Chart.BeginInvoke(new AdjustLabelDelegate(AdjustLabels), limitFrom, limitTo);
        }

        #endregion

        #region Private

        private delegate void AdjustLabelDelegate(int limitFrom, int limitTo);

        /// <summary>
        /// True when some series in this area is bound to this axis and has AutoZoom on; such an
        /// axis sets its own scale instead of following the paired one.
        /// </summary>
        public bool HasAssigned
        {
            get { return Area.SeriesList.Any(ds => ds.AxisType == AxisType && ds.TimeSeries.AutoZoom); }
        }

        public AxisY PairedAxis
        {
            get { return AxisType == AxisType.Left ? Area.AxisY2 : Area.AxisY; }
        }

        public bool Visible
        {
            get
            {
                var p = Area.Chart.CurrentProfile;
                if (p == null)
                    return false;
                return AxisType == AxisType.Left ? p.ShowPrimaryAxis : p.ShowSecondaryAxis;
            }
        }

        internal void AdjustLabels()
        {
            AdjustLabels(int.MinValue, int.MaxValue);
        }

        /// <summary>
        /// Looks only at the series' last visible point. If any of its Y values leaves the inner
        /// 90% band, it relabels from that point's X onward, marshalling the call to the UI thread
        /// when needed.
        /// </summary>
        internal void CheckAndAdjustLabels(DataSeries Series)
        {
            var dataPoint = Series.LastVisible;
            if (dataPoint == null)
                return;
            for (var i = 0; i < Series.CountY; i++)
                if (!InsideWorkingZone(dataPoint[i]))
                {
                    if (Area.Chart.InvokeRequired)
                    {
                        Area.Chart.BeginInvoke(new AdjustLabelDelegate(AdjustLabels), dataPoint.X, int.MaxValue);
                        return;
                    }
                    AdjustLabels(dataPoint.X, int.MaxValue);
                    return;
                }
        }

        /// <summary>
        /// Scans the visible window, or the part limited by limitFrom and limitTo, to set Minimum,
        /// Maximum, Interval, FormatString and Labels. A negative limitFrom starts fresh; a
        /// non-negative one only widens the previous range.
        /// </summary>
        internal void AdjustLabels(int limitFrom, int limitTo)
        {
            // Cleared before any early return so that changes made during or after this pass can
            // queue another pass.
            _postAdjLabelsSent = false;
            if (!Visible && !HasAssigned)
                return;

            // int.MaxValue means "continue from the length seen last time".
            if (limitFrom == int.MaxValue)
                limitFrom = _lastAdjustedLen;
            var masterSeries = Area.Chart.AxisX.MasterSeries;
            if (masterSeries.LastVisible == 0) return; // No data;
            var count = masterSeries.LastVisible;
            _lastAdjustedLen = count;
            // The view window is clamped to the data length and then cut to the limits; for
            // ViewPosition 90, ViewSize 30 and 100 points it is 90..100, and limitFrom 95 makes it
            // 95..100.
            var from = Math.Min(count, Area.Chart.AxisX.ViewPosition);
            var to = Math.Min(count, Area.Chart.AxisX.ViewPosition + Area.Chart.AxisX.ViewSize);
            from = Math.Max(limitFrom, from);
            to = Math.Min(limitTo, to);
            if (to < from || from < 0)
                return;

            var minVal = MaxAxisValue;
            var maxVal = -MaxAxisValue;
            double oldMin = 0;
            double oldMax = 0;
            // A full pass uses sentinels for the old range; an incremental pass compares against
            // the last stored real range.
            if (limitFrom < 0)
            {
                oldMin = MaxAxisValue;
                oldMax = -MaxAxisValue;
            }
            else
            {
                oldMin = _realMin;
                oldMax = _realMax;
            }
            // When this axis has its own auto-zoom series and the axes are not synchronized, only
            // series bound to this axis count; otherwise series of both axes shape both.
            var checkAssigned = HasAssigned && !Area.AreaProfile.SynchronizedAxes;
            var formatted = false;
            foreach (var ds in Area.SeriesList)
                if (!ds.IsColorer && ds.Visible && ds.TimeSeries.AutoZoom)
                    if (AxisType == ds.AxisType || !checkAssigned)
                        if (ds.Style.Color != Color.Empty && ds.Style.Color != Color.Transparent) // color = transparent is equivalent to visible = false
                        {
                            // Global positions are turned into series-local indexes through Find
                            // so that only the windowed part is scanned; without a match the scan
                            // starts at 0 or ends at the last point.
                            int from1 = 0;
                            if (from > 0)
                            {
                                var p = ds.Find(from, true);
                                if (p != null)
                                    from1 = p.LocalX;
                            }
                            var to1 = ds.Count - 1;
                            if (to < count)
                            {
                                var p = ds.Find(to, true);
                                if (p != null)
                                    to1 = p.LocalX;
                            }
                            for (var i = from1; i <= to1; i++)
                            {
                                var dataPoint = ds[i];
                                if (!dataPoint.Empty && from <= dataPoint.X && dataPoint.X <= to)
                                    for (var j = 0; j < ds.CountY; j++)
                                    {
                                        var val = dataPoint[j];
                                        // Infinite, NaN and oversized values are skipped. Each
                                        // kept value widens the range by MinStep on both sides, so
                                        // values 10..12 with MinStep 0.5 give 9.5..12.5.
                                        if (!double.IsInfinity(val) && !double.IsNaN(val) && Math.Abs(val) < MaxAxisValue)
                                        {
                                            minVal = Math.Min(minVal, val - MinStep);
                                            maxVal = Math.Max(maxVal, val + MinStep);
                                            formatted = true;
                                        }
                                    }
                            }
                        }
            // Without any usable value the previous scale stays as it is.
            if (!formatted)
                return;
            if (maxVal < 0)
            {
                var x = maxVal;
                maxVal = minVal;
                minVal = x;
            }
            // A Graphics object is needed to measure font height and label widths; without one the
            // pass stops.
            var g = Area.Chart.GetGraphics();
            if (g == null)
                return;

            // Auto-zoom drawing objects inside the window stretch the range like data points.
            Area.DrawingObjects.List.ForEach(drObj =>
            {
                if (drObj.AutoZoom && drObj.Inside(from, to) &&
                    ((drObj.AxisY.AxisType == AxisType) || !checkAssigned))
                {
                    minVal = Math.Min(minVal, drObj.MinY);
                    maxVal = Math.Max(maxVal, drObj.MaxY);
                }
            });

            // A minimum still near the starting sentinel falls back to the range -1..1.
            if (minVal > 0.99e12)
            {
                minVal = -1;
                maxVal = 1;
            }
            var lowerBound = !double.IsNaN(LowerBound);
            var upperBound = !double.IsNaN(UpperBound);
            // Incremental passes keep the range found before, so scanning only new points never
            // shrinks the scale.
            if (limitFrom > -1)
            {
                maxVal = Math.Max(maxVal, _realMax);
                minVal = Math.Min(minVal, _realMin);
            }
            // Fixed bounds replace the computed edges; if they arrive inverted, both the values
            // and the fixed flags are swapped.
            if (upperBound)
                maxVal = UpperBound;
            if (lowerBound)
                minVal = LowerBound;
            if (minVal > maxVal)
            {
                var value = minVal;
                minVal = maxVal;
                maxVal = value;
                var boolvalue = lowerBound;
                lowerBound = upperBound;
                upperBound = boolvalue;
            }
            _realMax = maxVal;
            _realMin = minVal;
            var dif = maxVal - minVal;
            // For a flat full-pass range a span is invented: all values at 50 with MinStep 0 give
            // dif 5 and, after 5% padding, 49.75..50.25.
            if (Math.Abs(dif) < GFTools.Eps)
            {
                if (limitFrom >= 0)
                    dif = maxVal - minVal;
                else
                    dif = dif = Math.Max(maxVal/10, 0.01);
            }
            // Only automatic edges get the 5% padding; fixed bounds stay exact.
            if (!lowerBound)
                minVal -= dif*0.05;
            if (!upperBound)
                maxVal += dif*0.05;

            if (minVal < MaxAxisValue && minVal != maxVal)
            {
                // Rebuilding happens on every full pass, but on an incremental pass only when the
                // padded range differs from the previous one.
                if (limitFrom < 0 || !GFTools.EqualDouble(minVal, oldMin) || !GFTools.EqualDouble(maxVal, oldMax))
                {
                    // The chart's GetCustomMinMax receives the range by reference and may change
                    // it; it is given this axis's type when checkAssigned, else the paired axis's
                    // type.
                    var axisType = checkAssigned ? AxisType : PairedAxis.AxisType;
                    Area.Chart.GetCustomMinMax(Area, axisType, ref minVal, ref maxVal);
                    dif = maxVal - minVal;
                    // Free edges are rounded to about four significant digits of the span: dif
                    // 0.0234 gives floor(log10) -2 and a coefficient of 10^5, so edges round to
                    // 0.00001.
                    var difp10d = Math.Floor(Math.Log10(dif));
                    var roundCoef = Math.Pow(10d, -difp10d + 3);
                    if (!lowerBound)
                        minVal = Math.Round(minVal*roundCoef)/roundCoef;
                    if (!upperBound)
                        maxVal = Math.Round(maxVal*roundCoef)/roundCoef;
                    // The grid step is a fixed Interval from the settings, otherwise MinStep; zero
                    // means no step rounding.
                    var interval = MinStep;
                    if (!double.IsNaN(Settings.Interval))
                        interval = Settings.Interval;
                    // Free edges move outward to step multiples: min 10.3 and max 12.1 with a step
                    // of 0.25 become 10.25 and 12.25.
                    if (interval != 0)
                    {
                        if (!lowerBound)
                        {
                            double v = Math.Round(minVal/interval)*interval;
                            if (minVal < v)
                                v -= interval;
                            minVal = v;
                        }
                        if (!upperBound)
                        {
                            double v = Math.Round(maxVal/interval)*interval;
                            if (v < maxVal)
                                v += interval;
                            maxVal = v;
                        }
                    }
                    var mainV = minVal;
                    dif = maxVal - minVal;
                    // The log of the smaller of a tenth of the span and the positive step; it
                    // later decides the number of decimals.
                    difp10d = dif/10;
                    if (interval > 0 && interval < difp10d)
                        difp10d = interval;
                    difp10d = Math.Log10(difp10d);
                    double difInt;
                    if (!double.IsNaN(Settings.Interval) && !GFTools.EqualDouble(Settings.Interval, 0))
                        difInt = Settings.Interval;
                    else
                    {
                        var phisicalHeight = Area.PhysicalHeight;
                        var labeHeight = Font.GetHeight(g) + 1;

                        // At most half as many labels as fit by height, plus one: 300 px with 15
                        // px labels allows 11, so a span of 2 gives a raw step of about 0.18.
                        var maxLexCount = phisicalHeight > 1 ? Math.Max(1, (int) (phisicalHeight/labeHeight/2))+1 : 1;
                        difInt = dif/maxLexCount;
                        var prevI_ = difInt;
                        // The raw step is fitted to a power of ten: 0.18 gives a base of 0.1 and a
                        // ratio of 1.8, which is rounded up to 0.2; a ratio between 1 and 1.4 is
                        // rounded down instead.
                        var difIntp10d = Math.Log10(difInt);
                        difIntp10d = Math.Ceiling(difIntp10d);
                        difIntp10d = Math.Pow(10, difIntp10d);
                        if (prevI_ < difIntp10d)
                            difIntp10d = difIntp10d/10;
                        if (difInt/difIntp10d > 1 && difInt/difIntp10d < 1.4)
                            difInt = Math.Floor(difInt/difIntp10d)*difIntp10d;
                        else
                            difInt = Math.Ceiling(difInt/difIntp10d)*difIntp10d;
                        if (difInt == 0)
                            difInt = prevI_;
                    }
                    // When the range crosses zero, the minimum is aligned to a step multiple so
                    // that zero falls on a label. If that leaves it above the real minimum less
                    // 2.5% of the span, it drops one more step.
                    if (!double.IsNaN(maxVal) && !double.IsNaN(minVal) && Math.Sign(Math.Sign(maxVal)*Math.Sign(minVal)) == -1)
                    {
                        var rem = minVal - Math.Round(minVal/difInt)*difInt;
                        minVal -= rem;
                        if (_realMin - dif*0.025 < minVal)
                            minVal -= difInt;
                        mainV = minVal;
                    }
                    // The first label is the step multiple at or below the minimum: 9.9 with step
                    // 0.2 rounds to 10.0, which is above 9.9, so it becomes 9.8.
                    mainV = Math.Round(mainV/difInt)*difInt;
                    if (minVal < mainV)
                        mainV -= difInt;
                    var gap = maxVal - mainV;
                    int itemsCount = (int) Math.Round(gap/difInt) + 1;
                    // With a grid step, the label step and the first label snap to its multiples;
                    // if the step grew by more than 25%, the count is taken again.
                    if (interval != 0)
                    {
                        var prevI_ = difInt;
                        difInt = Math.Round(difInt/interval)*interval;
                        mainV = Math.Round(mainV/interval)*interval;
                        gap = maxVal - mainV;
                        if (GFTools.EqualDouble(difInt, 0))
                            difInt = interval;
                        if (difInt/prevI_ > 1.25)
                            itemsCount = (int) Math.Round(gap/difInt);
                    }
                    if (itemsCount < 2)
                        itemsCount = 2;
                    // Adjusts the count until the labels cover the gap from the first label to the
                    // maximum, within one grid step.
                    while (difInt*itemsCount < gap - interval)
                        itemsCount++;
                    while (difInt*(itemsCount - 1) > gap - interval && itemsCount > 1)
                        itemsCount--;
                    // Decimals follow the step's magnitude: log10 of 0.2 is -0.7, which floors to
                    // -1 and gives "N1"; a positive result gives "N0".
                    var dot = (int) Math.Floor(difp10d);
                    if (dot > 0)
                        FormatString = "N0";
                    else
                        FormatString = "N" + (-dot);

                    {
                        var another = PairedAxis;
                        // An axis without its own auto-zoom series, or the left axis when the
                        // right one has some, follows the paired axis. It copies the whole grid
                        // when the paired axis is visible and has series (and this one has none or
                        // the axes are synchronized). Otherwise it keeps its own span but uses the
                        // paired label count, so the grid lines line up.
                        if (!HasAssigned || (AxisType == AxisType.Left && another.HasAssigned))
                        {
                            if (another.Visible && another.HasAssigned && (!HasAssigned || Area.AreaProfile.SynchronizedAxes))
                            {
                                MinStep = interval = another.MinStep;
                                Formatter = another.Formatter;
                                itemsCount = another.Labels.Count;
                                difInt = another.Interval;
                                mainV = another.Minimum;
                                gap = another.Maximum - another.Minimum;
                                FormatString = another.FormatString;
                            }
                            else
                            {
                                itemsCount = another.Labels.Count;
                                difInt = dif/itemsCount;
                                if (interval != 0)
                                {
                                    difInt = Math.Round(difInt/interval)*interval;
                                    if (difInt == 0)
                                        difInt = interval;
                                    if (gap > difInt*itemsCount)
                                        difInt += interval;
                                }
                            }
                        }
                    }

                    // Maximum is one step above the last label: first label 9.8, step 0.2 and 13
                    // labels give labels 9.8..12.2 and a Maximum of 12.4.
                    gap = difInt*itemsCount;
                    // Labels are rebuilt only when the grid moved or the value and profit-and-loss
                    // visibility no longer matches the existing label texts.
                    if (Interval != difInt || Minimum != mainV || Maximum != gap + mainV || ContentChanged)
                    {
                        Interval = difInt;
                        Minimum = mainV;
                        Maximum = gap + mainV;
                        Labels.Clear();
                        // The margin width is sized from the longest sample text, which formats a
                        // value slightly off each label and appends the profit-and-loss text;
                        // "8.8" sets a minimum width.
                        var longestLabel = "8.8";
                        var runner = Minimum;
                        for (var i = 0; i < itemsCount; i++)
                        {
                            var valueText = ValuesVisible ? Format(runner, true) : string.Empty;
                            var pnlText = PnLVisible ? Area.Chart.GetAxisPnL(this, runner) : string.Empty;
                            var additionalText = ValuesVisible ? Format(runner + interval/10, true) : string.Empty;
                            if (!string.IsNullOrEmpty(pnlText))
                            {
                                if (!string.IsNullOrEmpty(additionalText))
                                    additionalText += " ";
                                additionalText += pnlText;
                            }

                            var label = new LabelY(this, runner, valueText, pnlText);
                            Labels.Add(label);
                            if (longestLabel.Length < additionalText.Length)
                                longestLabel = additionalText;
                            runner += difInt;
                        }
                        var newLabelWidth = (int) g.MeasureString(longestLabel, Font).Width;
                        if (newLabelWidth > 0)
                            newLabelWidth += 3;
                        // A change of more than 5 px is rounded up to a multiple of 5 (47 becomes
                        // 50) and makes the whole chart lay out again; smaller changes only
                        // repaint the area.
                        if (Math.Abs(newLabelWidth - _labelWidth) > 5)
                        {
                            _labelWidth = (int) (Math.Ceiling(newLabelWidth/5d)*5);
                            Area.Chart.InvalidateAll();
                        }
                        else
                            Area.Invalidate();
                        var paired = PairedAxis;
                        // A paired axis without its own series derives its grid from this one, so
                        // it is asked to relabel after this axis changes.
                        if (!paired.HasAssigned)
                            paired.PostAdjustLabels(limitFrom, limitTo);
                    }
                }
            }
        }

        /// <summary>
        /// True when there are no labels, or when the first label's text presence no longer matches
        /// the current value and profit-and-loss visibility.
        /// </summary>
        private bool ContentChanged
        {
            get
            {
                if (Labels.Count == 0)
                    return true;
                LabelY f = Labels[0];
                return ValuesVisible == string.IsNullOrEmpty(f.Text) || PnLVisible == string.IsNullOrEmpty(f.pnlText);
            }
        }

        /// <summary>
        /// Writes the scale as attributes of an "axis_y" element, formatted with the current
        /// culture, followed by the labels; the outer element is closed even if writing throws.
        /// </summary>
        internal void WriteXml(XmlWriter xtw)
        {
            xtw.WriteStartElement("axis_y");
            try
            {
                xtw.WriteAttributeString("Minimum", Minimum.ToString());
                xtw.WriteAttributeString("Maximum", Maximum.ToString());
                xtw.WriteAttributeString("Interval", Interval.ToString());
                xtw.WriteAttributeString("MinStep", MinStep.ToString());
                xtw.WriteStartElement("labels");
                {
                    foreach (var l in Labels)
                        l.WriteXml(xtw);
                }
                xtw.WriteEndElement();
            }
            finally
            {
                xtw.WriteEndElement();
            }
        }

        #endregion

        #region Scroll

        /// <summary>
        /// Automatic bounds are first fixed at the current scale; both bounds then move by 10% of
        /// the span, rounded to MinStep and at least MinStep; up raises them. The relabel queued by
        /// the first setter reads the settings when it runs, so it sees both new bounds.
        /// </summary>
        internal void Scroll(bool up) //scroll
        {
            if (double.IsNaN(LowerBound))
                LowerBound = Minimum;
            if (double.IsNaN(UpperBound))
                UpperBound = Maximum;
            double step = (UpperBound - LowerBound) * ScrollStep;
            if (MinStep > 0)
                step = Math.Max(Math.Round(step/MinStep)*MinStep, MinStep);
            if (step > 0)
            {
                if (!up)
                    step = -step;
                LowerBound += step;
                UpperBound += step;
            }
        }

        /// <summary>
        /// Scales the half-span by k around the centre but moves only the chosen edge: 100..120
        /// with k 1.5 on the upper edge gives 125. Zooming out stops past a half-span of 100000; a
        /// half-span that rounding kept from growing gains one MinStep, and results below MinStep
        /// are ignored.
        /// </summary>
        internal void DoScale(double k, bool upperBound)
        {
            if (double.IsNaN(UpperBound))
                UpperBound = Maximum;
            if (double.IsNaN(LowerBound))
                LowerBound = Minimum;
            var halder = (UpperBound - LowerBound)/2;
            var center = (UpperBound + LowerBound)/2;
            var newHalder = halder*k;
            if (MinStep > 0)
                newHalder = Math.Round(newHalder/MinStep)*MinStep;
            if (k > 1 && newHalder > 100000)
                return;
            if (newHalder <= halder && k > 1)
                newHalder = halder + MinStep;
            if (newHalder >= MinStep)
            {
                if (upperBound)
                    UpperBound = center + newHalder;
                else
                    LowerBound = center - newHalder;
            }
        }

        /// <summary>
        /// NaN marks both edges as automatic again; each setter queues a relabel.
        /// </summary>
        internal void ResetBounds()
        {
            LowerBound = double.NaN;
            UpperBound = double.NaN;
        }

        #endregion
    }
}
