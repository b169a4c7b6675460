/*
 * One pane of the chart: the visual side of an AreaProfile. It joins the profile's time series to
 * the chart (assigns their data series to this area, feeds stock series to the chart's master series,
 * recalculates indicators when their data or settings change and redraws), keeps two Y axes (AxisY,
 * the primary one drawn right of the plot, and AxisY2) and the crosshair's Y cursor, and paints:
 * the buffered layer (grid, custom levels, series, drawing objects, axes) in Refresh and the
 * per-frame layer (runners of last values, last price, bid/ask, high/low lines) in DrawQuick.
 * Coordinates: PhysicalY and PhysicalHeight are in the chart's client pixels; drawing is done in the
 * area's own pixels, x from the plot's left edge and y from the area's top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using TextAlignment = BRIRETO.Clients.Charts.TradeMode.TextAlignment;

namespace BRIRETO.Clients.Charts.Details
{
    public class Area
    {
        private const int TickMarkSize = 3;

        private readonly IIndicatorListChangedEvent _indicatorListChangedEvent;
        private readonly List<TimeSeriesBase> _timeSeries = new List<TimeSeriesBase>();

        internal Area(ChartControl chart, AreaProfile areaProfile, IIndicatorListChangedEvent indicatorListChangedEvent)
        {
            Chart = chart;
            AreaProfile = areaProfile;
            AxisY = new AxisY(this, AxisType.Left);
            AxisY2 = new AxisY(this, AxisType.Right);
            CursorY = new CursorY(this);
            areaProfile.TimeSeriesAdded += AddSeries;
            areaProfile.TimeSeriesRemoved += RemoveSeries;
            _indicatorListChangedEvent = indicatorListChangedEvent;
            if (_indicatorListChangedEvent != null)
                _indicatorListChangedEvent.IndicatorListChanged += IndicatorListChanged;
        }

        public ChartControl Chart { get; }

        public AreaProfile AreaProfile { get; }

        /// <summary>The primary Y axis (AxisType.Left), drawn right of the plot.</summary>
        public AxisY AxisY { get; }

        /// <summary>The secondary Y axis (AxisType.Right), drawn left of the plot.</summary>
        public AxisY AxisY2 { get; }

        public CursorY CursorY { get; }

        /// <summary>Drawings placed by auto-annotation providers; never saved.</summary>
        public DrawingObjectList Annotations { get; } = new DrawingObjectList();

        public DrawingObjectList DrawingObjects => AreaProfile.DrawingObjects;

        public string Name => AreaProfile.Title;

        /// <summary>Top of the area in the chart's client pixels.</summary>
        public float PhysicalY { get; internal set; }

        public float PhysicalHeight { get; internal set; }

        /// <summary>Share of the chart's height, 0 to 1 (the profile keeps it in percent).</summary>
        public double Height
        {
            get { return AreaProfile.Height / 100; }
            set { AreaProfile.Height = value * 100; }
        }

        /// <summary>The area in the chart's client pixels.</summary>
        public Rectangle Bounds => new Rectangle(Chart.WorkingArea.X, (int)PhysicalY, Chart.WorkingArea.Width, (int)PhysicalHeight);

        /// <summary>The area in its own pixels.</summary>
        public RectangleF ClientBounds => new RectangleF(0, 0, Chart.WorkingArea.Width, PhysicalHeight);

        /// <summary>
        /// Data series of the area in drawing order: the profile's series order, then ZOrder where
        /// Move* set it.
        /// </summary>
        public IReadOnlyList<DataSeries> SeriesList
        {
            get
            {
                var list = AreaProfile.SeriesList.Where(ts => ts != null).SelectMany(ts => ts.SubSeries).ToList();
                foreach (var ds in list)
                    ds.AssignedArea = this;
                return list.Select((ds, i) => new { ds, key = ds.ZOrder >= 0 ? ds.ZOrder : i })
                    .OrderBy(x => x.key).Select(x => x.ds).ToList();
            }
        }

        /// <summary>True when a series fills its surface, so the crosshair is drawn beneath it.</summary>
        public bool ExistsFilledSeries => SeriesList.Any(ds => ds.Visible &&
            (ds.Style.ChartType == SeriesChartType.Area || ds.Style.ChartType == SeriesChartType.SplineArea));

        #region Series

        public void AddSeries(TimeSeriesBase timeSeries)
        {
            if (timeSeries == null || _timeSeries.Contains(timeSeries))
                return;
            _timeSeries.Add(timeSeries);
            timeSeries.SeriesChanged += TimeSeries_SeriesChanged;
            timeSeries.StyleChanged += TimeSeries_StyleChanged;
            timeSeries.Changed += TimeSeries_Changed;
            foreach (DataSeries ds in timeSeries.SubSeries)
                ds.AssignedArea = this;
            if (timeSeries is HistoryTimeSeries history)
            {
                if (history.MainSeries is StockDataSeries stock)
                    Chart.AxisX.MasterSeries.Add(stock);
                Chart.HistoryAnnotationsAdd(history);
                if (history.ContractInfo != null)
                    AxisY.MinStep = AxisY2.MinStep = history.ContractInfo.TickSize;
            }
            Chart.RaiseTimeSeriesChanged(timeSeries, TimeSeriesChangeType.Added);
            Chart.InvalidateAll(true);
        }

        public void RemoveSeries(TimeSeriesBase timeSeries)
        {
            if (!_timeSeries.Remove(timeSeries))
                return;
            timeSeries.SeriesChanged -= TimeSeries_SeriesChanged;
            timeSeries.StyleChanged -= TimeSeries_StyleChanged;
            timeSeries.Changed -= TimeSeries_Changed;
            if (timeSeries is HistoryTimeSeries history)
            {
                if (history.MainSeries is StockDataSeries stock)
                    Chart.AxisX.MasterSeries.Remove(stock);
                Chart.HistoryAnnotationsRemove(history);
            }
            if (Chart.SelectedSeries != null && Chart.SelectedSeries.TimeSeries == timeSeries)
                Chart.SelectedSeries = null;
            Chart.RaiseTimeSeriesChanged(timeSeries, TimeSeriesChangeType.Removed);
            Chart.InvalidateAll(true);
        }

        private void TimeSeries_SeriesChanged(TimeSeriesBase timeSeries, DataChangedMode mode)
        {
            if (timeSeries is HistoryTimeSeries)
            {
                Chart.Recalculate(timeSeries, mode);
                if (mode == DataChangedMode.UpdateLast)
                    Chart.PostUpdateLastBar();
            }
            Chart.PostDataChanged();
            if (mode == DataChangedMode.UpdateLast)
            {
                foreach (DataSeries ds in timeSeries.SubSeries)
                    ds.AxisY?.CheckAndAdjustLabels(ds);
                Chart.InternalInvalidate();
            }
            else
                Chart.InvalidateAll(true);
        }

        private void TimeSeries_StyleChanged(TimeSeriesBase timeSeries)
        {
            Chart.PostStyleChanged(0);
            Chart.InvalidateAll();
        }

        private void TimeSeries_Changed(TimeSeriesBase timeSeries)
        {
            Chart.Recalculate(timeSeries, DataChangedMode.Insert);
            Chart.RaiseTimeSeriesChanged(timeSeries, TimeSeriesChangeType.Changed);
            Chart.InvalidateAll(true);
        }

        private void IndicatorListChanged()
        {
            if (!Chart.Areas.Contains(this))
            {
                _indicatorListChangedEvent.IndicatorListChanged -= IndicatorListChanged;
                return;
            }
            foreach (var ts in AreaProfile.SeriesList.Where(ts => !_timeSeries.Contains(ts)).ToList())
                AddSeries(ts);
            Chart.InvalidateAll();
        }

        public void MoveTimeSeriesToFront(TimeSeriesBase timeSeries) => Reorder(timeSeries, (order, own) => order.AddRange(own));

        public void MoveTimeSeriesToBack(TimeSeriesBase timeSeries) => Reorder(timeSeries, (order, own) => order.InsertRange(0, own));

        public void MoveTimeSeriesForward(TimeSeriesBase timeSeries) => Reorder(timeSeries, (order, own) => order.InsertRange(Math.Min(order.Count, own.Index + 1), own));

        public void MoveTimeSeriesBackward(TimeSeriesBase timeSeries) => Reorder(timeSeries, (order, own) => order.InsertRange(Math.Max(0, own.Index - 1), own));

        private sealed class OwnSeries : List<DataSeries>
        {
            public int Index;
        }

        /// <summary>Takes the series' data series out of the drawing order, puts them back where place says, and numbers the order.</summary>
        private void Reorder(TimeSeriesBase timeSeries, Action<List<DataSeries>, OwnSeries> place)
        {
            var order = SeriesList.ToList();
            var own = new OwnSeries { Index = order.FindIndex(ds => ds.TimeSeries == timeSeries) };
            if (own.Index < 0)
                return;
            own.AddRange(order.Where(ds => ds.TimeSeries == timeSeries));
            order.RemoveAll(ds => ds.TimeSeries == timeSeries);
            place(order, own);
            for (int i = 0; i < order.Count; i++)
                order[i].ZOrder = i;
            Chart.InvalidateAll();
        }

        /// <summary>
        /// The visible series nearest to a bar and value, or null; distance is the gap in the Y axis'
        /// pixels, no more than maxDistance.
        /// </summary>
        public DataSeries FindNearestSeries(int index, double y, double maxDistance, ref double distance)
        {
            DataSeries result = null;
            double best = maxDistance;
            foreach (var ds in SeriesList)
            {
                if (!ds.Visible || ds.IsColorer || ds.AxisY == null)
                    continue;
                var point = ds.Find(index, false);
                if (point == null || point.Empty)
                    continue;
                float py = ds.AxisY == AxisY ? AxisY.ValueToPixels(y) : ds.AxisY.ValueToPixels(ds.AxisY.PixelsToValue(AxisY.ValueToPixels(y) + PhysicalY));
                foreach (int yIndex in ds.VisibleYs)
                {
                    double d = Math.Abs(ds.AxisY.ValueToPixels(point[yIndex]) - py);
                    if (d < best)
                    {
                        best = d;
                        result = ds;
                    }
                }
            }
            if (result != null)
                distance = best;
            return result;
        }

        /// <summary>The visible series within 5 pixels of a bar and value, or null.</summary>
        public DataSeries FindNearestSeries(int index, double y)
        {
            double distance = 0;
            return FindNearestSeries(index, y, 5, ref distance);
        }

        #endregion

        #region Drawing objects and cursor

        /// <summary>The topmost drawing object under a point of the chart's client area, or null.</summary>
        public DrawingObject FindTouchedObject(Point location)
        {
            var local = new Point(location.X - Chart.WorkingArea.X, (int)(location.Y - PhysicalY));
            return DrawingObjects.FindLast(drObj => drObj.Owner == this && drObj.IsTouched(local));
        }

        public bool HasSelectedObjects()
        {
            return DrawingObjects.FindLast(drObj => drObj.Active || drObj.Selected) != null;
        }

        /// <summary>Moves the Y cursor to a pixel row of the chart's client area.</summary>
        public void ProcessCursor(int y, bool clicked)
        {
            ProcessCursor(AxisY.PixelsToValue(y), clicked);
        }

        /// <summary>
        /// Moves the Y cursor to a value; a sticky crosshair takes the nearest high, low, open or close
        /// of the master series at the X cursor instead.
        /// </summary>
        public void ProcessCursor(double value, bool clicked)
        {
            var mode = Chart.CrosshairOnMouse;
            if (mode == CrosshairOnMouse.Sticky || mode == CrosshairOnMouse.StickyClick && clicked)
            {
                var stock = SeriesList.FirstOrDefault(ds => ds is StockDataSeries && ds.Visible && ds.AxisY == AxisY);
                var point = stock?.Find(Chart.CursorX.Position, false);
                if (point != null && !point.Empty)
                {
                    double nearest = value;
                    double best = double.MaxValue;
                    for (int i = 0; i < stock.CountY; i++)
                        if (Math.Abs(point[i] - value) < best)
                        {
                            best = Math.Abs(point[i] - value);
                            nearest = point[i];
                        }
                    value = nearest;
                }
            }
            else if (mode == CrosshairOnMouse.StickyClick || mode == CrosshairOnMouse.Free)
            {
                if (!clicked)
                    return;
            }
            CursorY.Position = value;
        }

        #endregion

        #region Coordinates

        /// <summary>
        /// Turns points of (bar index, value) into the area's pixels on an axis, x at the middle of
        /// the bar or at its left edge.
        /// </summary>
        public void TransformPoints(PointF[] points, AxisY axis, bool middle = true)
        {
            var axisX = Chart.AxisX;
            float half = middle ? (float)axisX.Scale / 2 : 0;
            for (int i = 0; i < points.Length; i++)
            {
                points[i].X = axisX.PositionToPixels((int)points[i].X) + half;
                points[i].Y = axis.ValueToPixels(points[i].Y);
            }
        }

        /// <summary>Y axes fit the values in view.</summary>
        public void AdjustYAxes()
        {
            AxisY.AdjustLabels();
            AxisY2.AdjustLabels();
        }

        /// <summary>Repaints the buffer without laying the chart out again.</summary>
        public void Invalidate()
        {
            Chart.InternalInvalidate();
        }

        #endregion

        #region Painting

        private GraphicsState MoveToArea(Graphics g)
        {
            var state = g.Save();
            g.TranslateTransform(0, PhysicalY - Chart.WorkingArea.Top);
            return state;
        }

        /// <summary>Paints the buffered layer; g is in the plot's pixels.</summary>
        public void Refresh(Graphics g)
        {
            if (PhysicalHeight <= 0 || Chart.WorkingArea.Width <= 0)
                return;
            var state = MoveToArea(g);
            try
            {
                var profile = Chart.CurrentProfile;
                Chart.RaiseCustomPaintEvent(this, g, PaintStage.PreGrid);
                var clip = g.Clip;
                g.SetClip(ClientBounds);
                ChartControl.SetAntiAlias(g, false);
                if (profile.GridShowHorizontal)
                    DrawGridY(g, Chart.WorkingArea.Width);
                foreach (CustomLevel level in AreaProfile.CustomLevels ?? new CustomLevels())
                {
                    var axis = AxisY.Labels.Count > 0 ? AxisY : AxisY2;
                    if (axis.Inside(level.Value))
                    {
                        float y = axis.ValueToPixels(level.Value);
                        g.DrawLine(level.Pen, 0, y, Chart.WorkingArea.Width, y);
                    }
                }
                Chart.RaiseCustomPaintEvent(this, g, PaintStage.PostGrid);

                ChartControl.SetAntiAlias(g, true);
                int from = Math.Max(0, Chart.AxisX.ViewPosition - 1);
                int to = Chart.AxisX.ViewPosition + Chart.AxisX.ViewSize;
                foreach (var ds in SeriesList)
                {
                    if (!ds.Visible || ds.IsColorer || ds.AxisY == null || ds.Count == 0)
                        continue;
                    if (ds.Style.Color == Color.Transparent)
                        continue;
                    try
                    {
                        ds.Draw(g, from, to, false);
                    }
                    catch (ArgumentException)
                    {
                    }
                    catch (OverflowException)
                    {
                    }
                }
                DrawObjects(g, DrawingObjects);
                DrawObjects(g, Annotations);
                g.Clip = clip;

                ChartControl.SetAntiAlias(g, false);
                if (profile.GridShowTickmarks)
                    DrawTickMarks(g);
                AxisY.Draw(g);
                AxisY2.Draw(g);
                Chart.RaiseCustomPaintEvent(this, g, PaintStage.PostBuffer);
            }
            finally
            {
                g.Restore(state);
            }
        }

        private void DrawObjects(Graphics g, DrawingObjectList list)
        {
            foreach (var drObj in list.List.ToList())
            {
                if (drObj == null || drObj.Owner != this || !drObj.OnScreen)
                    continue;
                try
                {
                    drObj.Draw(g);
                }
                catch (ArgumentException)
                {
                }
                catch (OverflowException)
                {
                }
            }
        }

        /// <summary>Horizontal grid lines at the labels of the Y axis.</summary>
        public void DrawGridY(Graphics g, float width)
        {
            var axis = AxisY.Labels.Count > 0 ? AxisY : AxisY2;
            var pen = Chart.CurrentProfile.Grid.Grid.Pen;
            foreach (var label in axis.Labels)
            {
                float y = axis.ValueToPixels(label.Position);
                if (y >= 0 && y <= PhysicalHeight)
                    g.DrawLine(pen, 0, y, width, y);
            }
        }

        private void DrawTickMarks(Graphics g)
        {
            var pen = Chart.CurrentProfile.GridTickmarkStyle.Pen;
            float right = Chart.WorkingArea.Width;
            foreach (var axis in new[] { AxisY, AxisY2 })
            {
                if (!axis.Visible)
                    continue;
                foreach (var label in axis.Labels)
                {
                    float y = axis.ValueToPixels(label.Position);
                    if (y < 0 || y > PhysicalHeight)
                        continue;
                    if (axis.AxisType == AxisType.Left)
                        g.DrawLine(pen, right, y, right + TickMarkSize, y);
                    else
                        g.DrawLine(pen, -TickMarkSize, y, 0, y);
                }
            }
        }

        /// <summary>
        /// Paints the per-frame layer: runners of the series' last values, the last price line and
        /// runner, bid/ask runners and the high/low lines of the history series.
        /// </summary>
        public void DrawQuick(Graphics g)
        {
            if (PhysicalHeight <= 0)
                return;
            var state = MoveToArea(g);
            try
            {
                var profile = Chart.CurrentProfile;
                Chart.RaiseCustomPaintEvent(this, g, PaintStage.PreQuick);
                ChartControl.SetAntiAlias(g, false);
                foreach (var ds in SeriesList)
                {
                    if (!ds.Visible || ds.IsColorer || ds.AxisY == null || !ds.TimeSeries.ShowRunners || ds.TimeSeries is HistoryTimeSeries)
                        continue;
                    var last = ds.LastVisible;
                    if (last != null)
                        foreach (int yIndex in ds.VisibleYs)
                            ds.AxisY.DrawRunner(g, last[yIndex], ds.Style.Color, true);
                }
                foreach (var history in AreaProfile.SeriesList.OfType<HistoryTimeSeries>())
                {
                    var axis = history.MainSeries.AxisY;
                    if (axis == null || !history.Visible)
                        continue;
                    var contract = history.ContractInfo;
                    if (profile.ShowHighLine || profile.ShowLowLine)
                        DrawHighLow(g, history, axis, profile);
                    if (history.MainSeries.Count > 0)
                    {
                        double last = history.LastClose;
                        if (profile.ShowLastPriceLine && axis.Inside(last))
                        {
                            float y = axis.ValueToPixels(last);
                            using (var pen = new Pen(profile.LastPriceColor == LastPriceColorConverter.DefaultColor ? (Color)history.MainSeries.Style.Color : profile.LastPriceColor) { DashStyle = DashStyle.Dot })
                                g.DrawLine(pen, 0, y, Chart.WorkingArea.Width, y);
                        }
                        if (history.ShowRunners)
                        {
                            // The default (transparent) last-price color paints the runner by the move
                            // since the previous close; another color paints it and writes in the move's color.
                            bool up = contract == null || contract.PrevClose == 0 || last >= contract.PrevClose;
                            Color move = up ? profile.PriceIsUp : profile.PriceIsDown;
                            if (profile.LastPriceColor == LastPriceColorConverter.DefaultColor)
                                axis.DrawRunner(g, last, move, false);
                            else
                                axis.DrawRunner(g, last, profile.LastPriceColor, false, move);
                        }
                    }
                    if (profile.BidAskVisible && contract != null)
                    {
                        if (contract.BidPrice != 0)
                            axis.DrawRunner(g, contract.BidPrice, profile.BidColor, false);
                        if (contract.AskPrice != 0)
                            axis.DrawRunner(g, contract.AskPrice, profile.AskColor, false);
                    }
                }
            }
            finally
            {
                g.Restore(state);
            }
        }

        private void DrawHighLow(Graphics g, HistoryTimeSeries history, AxisY axis, ChartProfile profile)
        {
            var series = history.MainSeries;
            double high = double.MinValue, low = double.MaxValue;
            int from = Chart.AxisX.ViewPosition, to = from + Chart.AxisX.ViewSize;
            foreach (DataPoint point in series)
                if (!point.Empty && point.X >= from && point.X <= to && point is StockPoint bar)
                {
                    high = Math.Max(high, bar.High);
                    low = Math.Min(low, bar.Low);
                }
            if (high < low)
                return;
            if (profile.ShowHighLine && axis.Inside(high))
                g.DrawLine(profile.HighLineProperties.Pen, 0, axis.ValueToPixels(high), Chart.WorkingArea.Width, axis.ValueToPixels(high));
            if (profile.ShowLowLine && axis.Inside(low))
                g.DrawLine(profile.LowLineProperties.Pen, 0, axis.ValueToPixels(low), Chart.WorkingArea.Width, axis.ValueToPixels(low));
        }

        /// <summary>The Y cursor's line and its runners on both axes.</summary>
        public void DrawCursors(Graphics g)
        {
            var state = MoveToArea(g);
            try
            {
                CursorY.Draw(g);
                if (!AxisY.Inside(CursorY.Position))
                    return;
                var color = CursorY.Style.Color;
                AxisY.DrawRunner(g, CursorY.Position, color, true);
                AxisY2.DrawRunner(g, AxisY2.PixelsToValue(AxisY.ValueToPixels(CursorY.Position) + PhysicalY), color, true);
            }
            finally
            {
                g.Restore(state);
            }
        }

        public void DrawPostQuick(Graphics g)
        {
            var state = MoveToArea(g);
            try
            {
                Chart.RaiseCustomPaintEvent(this, g, PaintStage.PostQuick);
            }
            finally
            {
                g.Restore(state);
            }
        }

        /// <summary>
        /// A horizontal line at a value with text boxes on one side: on the left for the secondary
        /// axis (Right), else on the right; drawLine false draws the boxes only.
        /// </summary>
        public void DrawRunner(Graphics g, double value, Color lineColor, DashStyle dashStyle, ColoredText[] texts, Font font, bool drawLine, AxisType side, TextAlignment alignment)
        {
            var axis = side == AxisType.Left ? AxisY : AxisY2;
            if (!AxisY.Inside(value))
                return;
            float y = AxisY.ValueToPixels(value);
            float width = g.VisibleClipBounds.Width;
            if (drawLine)
                using (var pen = new Pen(lineColor) { DashStyle = dashStyle })
                    g.DrawLine(pen, 0, y, width, y);
            float x = side == AxisType.Right ? 0 : width;
            foreach (var text in texts ?? new ColoredText[0])
            {
                var size = g.MeasureString(text.Text, font);
                var rect = new RectangleF(side == AxisType.Right ? x : x - size.Width, y - size.Height / 2, size.Width, size.Height);
                using (var back = new SolidBrush(text.BackColor))
                    g.FillRectangle(back, rect);
                using (var fore = new SolidBrush(Chart.BackColor))
                using (var format = new StringFormat { Alignment = alignment == TextAlignment.Left ? StringAlignment.Near : StringAlignment.Far })
                    g.DrawString(text.Text, font, fore, rect, format);
                x = side == AxisType.Right ? rect.Right + 1 : rect.Left - 1;
            }
        }

        #endregion

        internal void WriteXml(XmlWriter xtw)
        {
            xtw.WriteStartElement("area");
            try
            {
                xtw.WriteAttributeString("Name", Name);
                xtw.WriteAttributeString("PhysicalY", PhysicalY.ToString());
                xtw.WriteAttributeString("PhysicalHeight", PhysicalHeight.ToString());
                AxisY.WriteXml(xtw);
                AxisY2.WriteXml(xtw);
                foreach (var ds in SeriesList)
                    ds.WriteXml(xtw);
            }
            finally
            {
                xtw.WriteEndElement();
            }
        }
    }

    public class CustomPaintArgs : EventArgs
    {
        public CustomPaintArgs(Area area, Graphics graphics, PaintStage stage)
        {
            Area = area;
            Graphics = graphics;
            Stage = stage;
        }

        public Area Area { get; }

        public Graphics Graphics { get; }

        public PaintStage Stage { get; }
    }
}
