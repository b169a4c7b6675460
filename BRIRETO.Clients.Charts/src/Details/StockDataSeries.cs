/*
 * Draws bar data as OHLC, HLC or HL bars, candlesticks or stripes, and keeps each bar's index
 * point aligned with a master series by timestamp; a serializable font description with a
 * converter and an editor follows it. Each drawing routine reads one pixel array per price from
 * GetPoints over the same index range and also collects each point's style. It walks those arrays
 * in step and paints with a cloned pen. Colours come from the HistoryTimeSeries that owns the
 * series. StoredFont keeps family, size and style as plain values and builds a GDI+ Font from them
 * only when one is asked for.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Linq;
using BRIRETO.Api.Internal;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Common;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Details
{
    /// <summary>
    /// Point Y values follow the YValueNames order: index 0 is High, 1 Low, 2 Open, 3 Close. The
    /// drawing methods below fetch each price by that index, so the names of their local arrays do
    /// not always match what they hold.
    /// </summary>
    internal class StockDataSeries : DataSeriesT<StockPoint>, IMasterSeries, IDependedSeries
    {
        public StockDataSeries( TimeSeriesBase timeSeries, string name )
            : base( timeSeries, name )
        {
        }

        public StockDataSeries( TimeSeriesBase timeSeries, string name, ChartStyle style )
            : base( timeSeries, name, style )
        {
        }

        /// <summary>
        /// Returns null when the base's last visible point is not a StockPoint.
        /// </summary>
        public StockPoint LastVisible
        {
            get { return base.LastVisible as StockPoint; }
        }

        public override int AllCountY
        {
            get { return 5; } // OHLC+Volume
        }

        /// <summary>
        /// Applies the bar to the last visible point, not necessarily the last point stored. An
        /// empty series returns false. SeriesChanged is raised with UpdateLast and a count of 1
        /// only when the point reports that it changed.
        /// </summary>
        public bool UpdateLast( Bar bar )
        {
            if ( Count < 1 )
                return false;
            var success = LastVisible.Update( bar );
            if ( success )
                RaiseSeriesChanged( DataChangedMode.UpdateLast, 1 );
            return success;
        }

        /// <summary>
        /// OHLC, HLC and HL bars are drawn entirely here and return before base.Draw. Candlesticks
        /// and stripes are painted first and then also go through base.Draw. Every other chart type
        /// is drawn by the base alone. For HLC, DrawOHLC gets showOpen false and showClose true,
        /// and for HL both are false.
        /// </summary>
        public override void Draw( Graphics g, int fromIndex, int toIndex, bool lastMode )
        {
            switch ( Style.ChartType )
            {
            case SeriesChartType.OHLC:
            case SeriesChartType.HLC:
            case SeriesChartType.HL:
                DrawOHLC( g, fromIndex, toIndex, Style.ChartType == SeriesChartType.OHLC, Style.ChartType != SeriesChartType.HL );
                return;
            case SeriesChartType.CandleStick:
                DrawCandlestick( g, fromIndex, toIndex, lastMode );
                break;
            case SeriesChartType.Stripe:
                DrawNLineBreak( g, fromIndex, toIndex, lastMode );
                break;
            }
            base.Draw( g, fromIndex, toIndex, lastMode );
        }

        /// <summary>
        /// Y index 3 is Close in the YValueNames order.
        /// </summary>
        protected override int KeyYIndex => 3;

        /// <summary>
        /// Picks one of three shapes from the horizontal scale. Below 3 pixels per bar, a body is
        /// one line. Below 6 pixels, it is a 3-pixel column. From 6 pixels up, it is a filled,
        /// outlined rectangle. In lastMode the first point is drawn as its right half only;
        /// otherwise the last point is drawn as its left half only.
        /// </summary>
        private void DrawCandlestick(Graphics g, int fromIndex, int toIndex, bool lastMode)
    {
        using (var cp = CurrentPen.Clone() as Pen)
        {
            var xScale = (float)AssignedArea.Chart.XScale;
            bool thin = (xScale < 3);
            bool medium = (xScale < 6);
            // Wide bodies get an even width: xScale 10 gives ceil(10*0.5/2)=3, so 6 pixels, and
            // xScale 6 gives ceil(1.5)=2, so 4 pixels.
            float width = medium
                ? 2
                : (float)Math.Ceiling(xScale * 0.5f / 2) * 2;
            cp.Width = (float)Math.Min(Math.Ceiling(0.25 * xScale), cp.Width);
            var styles = new List<DataPointStyle>(toIndex - fromIndex + 1);
            bool isBackgroundFirstPoint = lastMode;
            // Only the first call collects styles, so styles[i] lines up with the points of every
            // list. lastMode is passed inverted as middle to all four calls.
            var oList = GetPoints(fromIndex, toIndex, 0, styles: styles, middle: (!lastMode));
            var hList = GetPoints(fromIndex, toIndex, 1, middle: (!lastMode));
            var lList = GetPoints(fromIndex, toIndex, 3, middle: (!lastMode));
            var cList = GetPoints(fromIndex, toIndex, 2, middle: (!lastMode));
            // Drawing is skipped entirely when the four price lists differ in length, because they
            // are indexed together below.
            if (oList.Length != hList.Length || hList.Length != lList.Length || lList.Length != cList.Length)
                return;

            // The cast requires TimeSeries to be a HistoryTimeSeries. Its alpha and
            // bullish/bearish colours set the fill of the bodies.
            var series = TimeSeries as HistoryTimeSeries;
            var upBullishCandle = Color.FromArgb(series.BackgroundAlpha, series.BullishCandle);
            var downBearishCandle = Color.FromArgb(series.BackgroundAlpha, series.BearishCandle);
            var upSimpleBrush = new SolidBrush(upBullishCandle);
            var downSimpleBrush = new SolidBrush(downBearishCandle);

            Pen upBackgroundPen = null;
            Pen downBackgroundPen = null;
            try
            {
                // Outline pens for bodies exist only at thin and medium scales. The finally block
                // disposes them under the same condition.
                if (thin || medium)
                {
                    if (thin)
                    {
                        upBullishCandle = Utils.Tools.MixColor(upBullishCandle, Style.Color, 1);
                        downBearishCandle = Utils.Tools.MixColor(downBearishCandle, Style.Color, 1);
                    }
                    upBackgroundPen = new Pen(upBullishCandle);
                    downBackgroundPen = new Pen(downBearishCandle);
                }
                for (int i = 0; i < oList.Length; i++)
                {
                    try
                    {
                        // Half-drawn first point: only in lastMode, only at i == 0, and only when
                        // at least one more point follows.
                        bool isBackgroundFirst = (isBackgroundFirstPoint && i == 0 && i < oList.Length - 1);
                        bool isBackgroundLast = (!lastMode && i == oList.Length - 1);
                        // Locals follow the Y index order (cList is index 2, Open; lList is 3,
                        // Close; oList is 0, High; hList is 1, Low).
                        PointF opn = cList[i];
                        PointF cls = lList[i];
                        PointF high = oList[i];
                        PointF low = hList[i];
                        // oc0 is whichever of open and close sits higher on screen (smaller Y),
                        // and oc2 the lower one. The wicks run from the body's edge to high and
                        // low.
                        PointF oc0 = opn;
                        PointF oc2 = cls;
                        if (opn.Y > cls.Y)
                        {
                            oc0 = cls;
                            oc2 = opn;
                        }
                        var c = styles[i].Color;
                        var w = styles[i].Width;
                        // A point's own colour and width apply unless missing or the series is
                        // selected; then the current pen's values are used.
                        if (c == Color.Empty || Selected)
                            c = CurrentPen.Color;
                        if (w == 0 || Selected)
                            w = (int)CurrentPen.Width;
                        if (thin || medium)
                        {
                            if (thin)
                            {
                                upBackgroundPen.Color = upBullishCandle;
                                downBackgroundPen.Color = downBearishCandle;
                            }
                            else
                            {
                                upBackgroundPen.Color = upBullishCandle;
                                downBackgroundPen.Color = downBearishCandle;
                            }
                        }

                        cp.Color = c;
                        cp.Width = w;
                        // A wick is drawn only where high or low actually lies outside the body,
                        // so a bar whose high equals its upper body edge gets no upper wick.
                        if (high.Y < oc0.Y)
                            g.DrawLine(cp, high, oc0);
                        if (low.Y > oc2.Y)
                            g.DrawLine(cp, low, oc2);
                        
                        // With Y growing downward, open above close means price fell, so the
                        // bearish pen is chosen. A point whose external colour includes the body
                        // paints it with the point's pen instead.
                        Pen pen = opn.Y < cls.Y ? downBackgroundPen : upBackgroundPen;
                        if (styles[i].ExternalColor.IncludeBody)
                            pen = cp;

                        // At thin scale the whole body is a single line from open to close in the
                        // body colour.
                        if (thin)
                            g.DrawLine(pen, opn, cls);
                        else if (medium && !opn.Y.EqualDouble(cls.Y))
                        {
                            // Medium body: two edge lines at X-1 and X+1 in the outline colour,
                            // with the wick drawn between them. Then the centre column is redrawn
                            // in the body colour, inset one pixel at each end so the edges stay
                            // visible. A half-drawn first point skips its left edge.
                            opn.X -= 1;
                            cls.X -= 1;
                            if (!isBackgroundFirst)
                                g.DrawLine(cp, opn, cls);

                            g.DrawLine(cp, high, low);

                            opn.X += 2;
                            cls.X += 2;
                            g.DrawLine(cp, opn, cls);

                            opn.X -= 1;
                            cls.X -= 1;
                            if (opn.Y < cls.Y)
                            {
                                opn.Y += 1;
                                cls.Y -= 1;
                            }
                            else if (opn.Y > cls.Y)
                            {
                                opn.Y -= 1;
                                cls.Y += 1;
                            }
                            g.DrawLine(pen, opn, cls);
                        }
                        else if (opn.Y.EqualDouble(cls.Y))
                        {
                            if (isBackgroundFirst)
                                g.DrawLine(cp, opn.X, opn.Y, (float)Math.Round(opn.X + width / 2), opn.Y);
                            else if (isBackgroundLast)
                                g.DrawLine(cp, opn.X, opn.Y, (float)Math.Round(opn.X - width / 2), opn.Y);
                            else
                                g.DrawLine(cp, (float)Math.Round(opn.X - width / 2), opn.Y, (float)Math.Round(opn.X + width / 2), opn.Y);
                        }
                        else
                        {
                            Brush simpleBrush;
                            RectangleF candle;
                            // The rectangle always starts at the upper of open and close, so its
                            // height stays positive. Half rectangles start at the centre (first
                            // point) or end just past it (last point).
                            if (opn.Y < cls.Y)
                            {
                                if (isBackgroundFirst)
                                    candle = new RectangleF(opn.X, opn.Y, (float)Math.Round(width / 2), cls.Y - opn.Y);
                                else if (isBackgroundLast)
                                    candle = new RectangleF((float)Math.Round(opn.X - width / 2), opn.Y, (float)Math.Round(width / 2) + 1, cls.Y - opn.Y);
                                else
                                    candle = new RectangleF((float)Math.Round(opn.X - width / 2), opn.Y, width, cls.Y - opn.Y);
                                simpleBrush = downSimpleBrush;
                            }
                            else
                            {
                                if (isBackgroundFirst)
                                    candle = new RectangleF(cls.X, cls.Y, (float)Math.Round(width / 2), opn.Y - cls.Y);
                                else if (isBackgroundLast)
                                    candle = new RectangleF((float)Math.Round(cls.X - width / 2), cls.Y, (float)Math.Round(width / 2) + 1, opn.Y - cls.Y);
                                else
                                    candle = new RectangleF((float)Math.Round(cls.X - width / 2), cls.Y, width, opn.Y - cls.Y);

                                simpleBrush = upSimpleBrush;
                            }
                            // A brush created for an external body colour is disposed right after
                            // the fill. The two shared brushes are kept and disposed in finally.
                            if (styles[i].ExternalColor.IncludeBody)
                                simpleBrush = new SolidBrush(styles[i].ExternalColor);
                            g.FillRectangle(simpleBrush, candle);

                            if (styles[i].ExternalColor.IncludeBody)
                                simpleBrush.Dispose();

                            // Half rectangles are outlined on three sides. The side at the bar's
                            // centre is left open so the halves join with the neighbouring
                            // drawing.
                            if (isBackgroundFirst)
                            {
                                g.DrawLine(cp, candle.X, candle.Y, candle.X + candle.Width, candle.Y);
                                g.DrawLine(cp, candle.X + candle.Width, candle.Y, candle.X + candle.Width, candle.Y + candle.Height);
                                g.DrawLine(cp, candle.X + candle.Width, candle.Y + candle.Height, candle.X, candle.Y + candle.Height);
                            }
                            else if (isBackgroundLast)
                            {
                                g.DrawLine(cp, candle.X, candle.Y, candle.X + candle.Width, candle.Y);
                                g.DrawLine(cp, candle.X, candle.Y, candle.X, candle.Y + candle.Height);
                                g.DrawLine(cp, candle.X, candle.Y + candle.Height, candle.X + candle.Width, candle.Y + candle.Height);
                            }
                            else
                                g.DrawRectangle(cp, candle.X, candle.Y, candle.Width, candle.Height);
                        }
                    }
                    catch (ArgumentException)
                    {
                        Log.WriteLine(Severity.Warning, "ArgumentException: StockDataSeries.DrawCandlestick; OHLC:{0} {1} {2} {3}", new object[] { cList[i], oList[i], hList[i], lList[i] });
                    }
                    catch (OverflowException)
                    {
                        Log.WriteLine(Severity.Warning, "OverflowException: StockDataSeries.DrawCandlestick; OHLC:{0} {1} {2} {3}", new object[] { cList[i], oList[i], hList[i], lList[i] });
                    }
                }
            }
            finally
            {
                upSimpleBrush.Dispose();
                downSimpleBrush.Dispose();
                if (thin || medium)
                {
                    upBackgroundPen.Dispose();
                    downBackgroundPen.Dispose();
                }
            }
        }
    }

/// <summary>
/// Draws each bar as a block spanning the full bar width from the open price (Y index 2) to the
/// close price (Y index 3), without wicks. Half blocks for first and last points follow the same
/// lastMode rules as DrawCandlestick.
/// </summary>
protected void DrawNLineBreak(Graphics g, int fromIndex, int toIndex, bool lastMode)
        {
            using (var cp = CurrentPen.Clone() as Pen)
            {
                var xScale = (float)AssignedArea.Chart.XScale;
                
                float width = xScale;
                cp.Width = (float)Math.Min(Math.Ceiling(0.25 * xScale), cp.Width);

                var styles = new List<DataPointStyle>(toIndex - fromIndex + 1);
                bool isBackgroundFirstPoint = lastMode;
                // Styles are collected with the first list so styles[i] matches both price arrays.
                PointF[] cList = GetPoints(fromIndex, toIndex, 2, styles: styles, middle: (!lastMode));
                PointF[] oList = GetPoints(fromIndex, toIndex, 3, middle: (!lastMode));
                if (oList.Length != cList.Length)
                    return;

                var series = TimeSeries as HistoryTimeSeries;
                var bullishCandle = Color.FromArgb(series.BackgroundAlpha, series.BullishCandle);
                var bearishCandle = Color.FromArgb(series.BackgroundAlpha, series.BearishCandle);
                var bullishBrush = new SolidBrush(bullishCandle);
                var bearishBrush = new SolidBrush(bearishCandle);

                try
                {
                    for (int i = 0; i < cList.Length; i++)
                    {
                        try
                        {
                            bool isBackgroundFirst = (isBackgroundFirstPoint && i == 0 && i < cList.Length - 1);
                            bool isBackgroundLast = (!lastMode && i == cList.Length - 1);

                            var opn = cList[i];
                            var cls = oList[i];

                            var c = styles[i].Color;
                            var w = styles[i].Width;
                            if (c == Color.Empty || Selected)
                                c = CurrentPen.Color;
                            if (w == 0 || Selected)
                                w = (int)CurrentPen.Width;

                            cp.Color = c;
                            cp.Width = w;

                            // Equal open and close gives a horizontal line of full width, or half
                            // width for a first or last point.
                            if (opn.Y.EqualDouble(cls.Y))
                            {
                                if (isBackgroundFirst)
                                    g.DrawLine(cp, opn.X, opn.Y, opn.X + width / 2, opn.Y);
                                else if (isBackgroundLast)
                                    g.DrawLine(cp, opn.X, opn.Y, opn.X - width / 2, opn.Y);
                                else
                                    g.DrawLine(cp, opn.X - width / 2, opn.Y, opn.X + width / 2, opn.Y);
                            }
                            else
                            {
                                // With Y growing downward, open above close means a falling bar
                                // and takes the bearish brush.
                                var simpleBrush = opn.Y < cls.Y ? bearishBrush : bullishBrush;
                                if (styles[i].ExternalColor.IncludeBody)
                                    simpleBrush = new SolidBrush(styles[i].ExternalColor);

                                RectangleF candle;
                                if (isBackgroundFirst)
                                    candle = new RectangleF(opn.X, opn.Y, width / 2, cls.Y - opn.Y);
                                else if (isBackgroundLast)
                                    candle = new RectangleF(opn.X - width / 2, opn.Y, width / 2, cls.Y - opn.Y);
                                else
                                    candle = new RectangleF(opn.X - width / 2, opn.Y, width, cls.Y - opn.Y);

                                // Open may lie below close on screen, giving a negative height.
                                // The rectangle is flipped so FillRectangle and the outline get a
                                // positive size. For example, Y 50 with height -20 becomes Y 30
                                // with height 20.
                                if (candle.Height < 0)
                                    candle = new RectangleF(candle.X, candle.Y + candle.Height, candle.Width, -candle.Height);
                                g.FillRectangle(simpleBrush, candle);

                                if (styles[i].ExternalColor.IncludeBody)
                                    simpleBrush.Dispose();

                                // Below 3 pixels per bar, blocks are only filled, with no outline.
                                // Half blocks leave their centre side open.
                                if (xScale >= 3)
                                {
                                    if (isBackgroundFirst)
                                    {
                                        g.DrawLine(cp, candle.X, candle.Y, candle.X + candle.Width, candle.Y);
                                        g.DrawLine(cp, candle.X + candle.Width, candle.Y, candle.X + candle.Width, candle.Y + candle.Height);
                                        g.DrawLine(cp, candle.X + candle.Width, candle.Y + candle.Height, candle.X, candle.Y + candle.Height);
                                    }
                                    else if (isBackgroundLast)
                                    {
                                        g.DrawLine(cp, candle.X + candle.Width, candle.Y, candle.X, candle.Y);
                                        g.DrawLine(cp, candle.X, candle.Y, candle.X, candle.Y + candle.Height);
                                        g.DrawLine(cp, candle.X, candle.Y + candle.Height, candle.X + candle.Width, candle.Y + candle.Height);
                                    }
                                    else
                                        g.DrawRectangle(cp, candle.X, candle.Y, candle.Width, candle.Height);
                                }
                            }
                        }
                        catch (ArgumentException)
                        {
                            Log.WriteLine(Severity.Warning, "ArgumentException: StockDataSeries.DrawNLineBreak; OC:{0} {1}", new object[] { cList[i], oList[i] });
                        }
                        catch (OverflowException)
                        {
                            Log.WriteLine(Severity.Warning, "OverflowException: StockDataSeries.DrawNLineBreak; OC:{0} {1}", new object[] { cList[i], oList[i] });
                        }
                    }
                }
                finally
                {
                    bullishBrush.Dispose();
                    bearishBrush.Dispose();
                }
            }
        }

        /// <summary>
        /// Draws a vertical line from low to high, then a close tick to the right and, if showOpen,
        /// an open tick to the left. Short mode, used below 1.1 pixels per bar or when close is not
        /// shown, draws only the vertical line and does not fetch open or close.
        /// </summary>
        private void DrawOHLC( Graphics g, int fromIndex, int toIndex, bool showOpen, bool showClose )
        {
            using ( Pen cp = CurrentPen.Clone() as Pen )
            {
                var xScale = (float)AssignedArea.Chart.XScale;
                // The ticks are 40% of the bar spacing long; at xScale 10 each tick is 4 pixels.
                float dx = xScale * 0.4f;
                bool short_mode = xScale < 1.1 || !showClose;

                cp.Width = (float)Math.Min( Math.Ceiling( xScale ), cp.Width );

                var styles = new List<DataPointStyle>(toIndex - fromIndex + 1);
                // Y index 0 is High and index 1 is Low, so oList holds highs and cList holds lows.
                // lList holds Close (index 3) and hList holds Open (index 2). In short mode the
                // latter two stay empty.
                PointF[] oList = GetPoints(fromIndex, toIndex, 0, styles: styles);
                PointF[] cList = GetPoints(fromIndex, toIndex, 1);
                PointF[] lList = short_mode ? new PointF[0] : GetPoints(fromIndex, toIndex, 3);
                PointF[] hList = short_mode ? new PointF[0] : GetPoints(fromIndex, toIndex, 2);

                if (oList.Length != cList.Length ||
                    (!short_mode && cList.Length != lList.Length || lList.Length != hList.Length))
                    return;

                for (int i = 0; i < oList.Length; i++)
                {
                    try
                    {
                        // The pen is reset for every point, so a style colour or width set for one
                        // point does not carry over to the next.
                        if (styles[i].Color != Color.Empty && !Selected)
                            cp.Color = styles[i].Color;
                        else
                            cp.Color = CurrentPen.Color;

                        if (styles[i].Width > 0 && !Selected)
                            cp.Width = styles[i].Width;
                        else
                            cp.Width = CurrentPen.Width;

                        // The low end is moved down and the high end up by half the pen width. The
                        // line's flat ends then reach the exact low and high rather than stopping
                        // half a pen short.
                        var h = cList[i];
                        h.Y += cp.Width/2;
                        var l = oList[i];
                        l.Y -= cp.Width/2;
                        g.DrawLine(cp, h, l);

                        if (!short_mode)
                        {
                            g.DrawLine(cp, new PointF(lList[i].X + dx, lList[i].Y), lList[i]);
                            if (showOpen)
                                g.DrawLine(cp, new PointF(hList[i].X - dx, hList[i].Y), hList[i]);
                        }
                    }
                    catch (ArgumentException)
                    {
                        // Open and close may be absent in short mode, so they are logged as null
                        // when the index is past their array.
                        Log.WriteLine(Severity.Warning, "ArgumentException: StockDataSeries.DrawOHLC; OHLC:{0} {1} {2} {3}", new object[] { i < hList.Length ? (object)hList[i] : null, oList[i], cList[i], i < lList.Length ? (object)lList[i] : null });
                    }
                    catch (OverflowException)
                    {
                        Log.WriteLine(Severity.Warning, "OverflowException: StockDataSeries.DrawOHLC; OHLC:{0} {1} {2} {3}", new object[] { i < hList.Length ? (object)hList[i] : null, oList[i], cList[i], i < lList.Length ? (object)lList[i] : null });
                    }
                }
            }
        }

        /// <summary>
        /// Only the four price values count here; AllCountY adds the fifth.
        /// </summary>
        public override int CountY => 4; // OHLC

        public override string[] YValueNames => new[] {"High", "Low", "Open", "Close", "Volume", "Tick", "UpVolume", "DownVolume", "UpTick", "DownTick"};

        /// <summary>
        /// The index point x is not passed on; the StockPoint gets null in its place.
        /// </summary>
        protected internal override DataPoint CreateEmptyPoint( IndexPoint x, int localX )
        {
            return new StockPoint( this, null, localX );
        }

        public StockPoint CreateEmptyPoint( DateTime timestamp, DateTime closeTimestamp, int localX )
        {
            return new StockPoint( this, timestamp, closeTimestamp, localX );
        }

        public override IEnumerable<SeriesChartType> AvailableSeriesTypes => new[]
                                                                             {
                                                                                 SeriesChartType.CandleStick,
                                                                                 SeriesChartType.HL,
                                                                                 SeriesChartType.HLC,
                                                                                 SeriesChartType.OHLC,
                                                                                 SeriesChartType.Point,
                                                                                 SeriesChartType.Line,
                                                                                 SeriesChartType.Column,
                                                                                 SeriesChartType.Area,
                                                                                 SeriesChartType.Spline,
                                                                                 SeriesChartType.StepLine,
                                                                                 SeriesChartType.Range,
                                                                                 SeriesChartType.Stripe
                                                                             };

        /// <summary>
        /// Requires a HistoryTimeSeries. With open times shown this is the bar's open timestamp.
        /// Otherwise it is the close timestamp, except that the last point returns
        /// DateTime.MaxValue.
        /// </summary>
        public DateTime GetTimestamp( int index )
        {
            var series = TimeSeries as HistoryTimeSeries;
            if (series.ShowOpenTimes)
            {
                return this[index].Timestamp;
            }
            return index == Count - 1 ? DateTime.MaxValue : this[index].CloseTimestamp;
        }

        public IndexPoint GetIndex( int index )
        {
            return this[index].IndexX;
        }

        public IndexPoint GetIndex(DateTime dateTime, bool exact, bool openTime)
        {
            throw new Exception("GetIndex is not implemented");
        }

        /// <summary>
        /// Gives the X of the last visible point, or -1 when nothing is visible.
        /// </summary>
        int IMasterSeries.LastVisible
        {
            get
            {
                DataPoint lastVisible = base.LastVisible;
                return lastVisible != null ? lastVisible.X : -1;
            }
        }

        /// <summary>
        /// Reassigns index points from the master for points at and after the given X. Matching
        /// uses the same time rule as GetTimestamp: open time, or close time with DateTime.MaxValue
        /// for the last point. Each reassigned point is reported to TimeSeries.OnIndexPointChanged.
        /// </summary>
        public void Align(IMasterSeries masterSeries, int from, int count, bool shouldReplaceIndex)
        {
            // Scanning starts two points before the found point. LocalX 5 gives baseStartX 4 and a
            // loop from 3. When no point is found, scanning starts at 0.
            DataPoint baseStart = Find(from, false);
            int baseStartX = 0;
            if (baseStart != null)
                baseStartX = Math.Max(0, baseStart.LocalX - 1);
            for (int i = Math.Max(0, baseStartX - 1); i < Count; i++)
            {
                StockPoint p = this[i];

                var historyTimeSeries = TimeSeries as HistoryTimeSeries;
                DateTime pointTime;
                if (historyTimeSeries.ShowOpenTimes)
                    pointTime = p.Timestamp;
                else
                {
                    if (i == Count - 1)
                        pointTime = DateTime.MaxValue;
                    else
                        pointTime = p.CloseTimestamp;
                }
                // A point is re-indexed when it has no index yet, when a non-last point has the
                // MaxValue time, when its index's raw timestamp no longer matches its time, or
                // when replacement is forced. Lookups always ask the master for an exact match on
                // close times.
                if (p.IndexX == null || (pointTime == DateTime.MaxValue && i < Count - 1) || (pointTime != DateTime.MaxValue && p.IndexX.RawTimestamp != pointTime) || shouldReplaceIndex)
                {
                    p.IndexX = masterSeries.GetIndex(pointTime, exact: true, openTime: false );
                    TimeSeries.OnIndexPointChanged(p);
                }
            }
        }
    }

    /// <summary>
    /// Keeps family, size and style as separate serializable values for property grids and XML. A
    /// matching GDI+ Font is built lazily and cached until one of the values changes.
    /// </summary>
    [TypeConverter(typeof(StoredFontConverter))]
    [Editor(typeof(StoredFontEditor), typeof(UITypeEditor))]
    public class StoredFont
    {
        private Font _font;
        private string _family = string.Empty;
        private float _size = 7f;
        private FontStyle _style;

        /// <summary>
        /// Defaults to the generic sans serif family at size 7.
        /// </summary>
        public StoredFont() : this(FontFamily.GenericSansSerif.Name, 7)
        {
        }

        public StoredFont(string family, float emSize)
            : this(family, emSize, FontStyle.Regular)
        {
        }

        public StoredFont(string family, float emSize, FontStyle style)
        {
            this._family = family;
            // Negative sizes are stored as their absolute value. Sizes up to 1 are kept here,
            // though the Size setter refuses them.
            _size = Math.Abs(emSize);
            this._style = style;
        }

        /// <summary>
        /// Values go through the property setters. A font of size 1 or less therefore leaves the
        /// default size 7 in place.
        /// </summary>
        public StoredFont(Font font)
        {
            Font = font;
        }

        [Browsable(false)]
        public Font Font
        {
            // The cached font is built on first use. If building fails for any reason, the family
            // falls back to generic sans serif. The style becomes Regular, or Italic if Regular is
            // unavailable, when the stored style is not offered by that family. The fallback is
            // written back into the fields.
            get
            {
                if (_font == null)
                    try
                    {
                        _font = new Font(Family, Size, Style);
                    }
                    catch (Exception)
                    {
                        _family = FontFamily.GenericSansSerif.Name;
                        if (!FontFamily.GenericSansSerif.IsStyleAvailable(_style))
                            _style = FontFamily.GenericSansSerif.IsStyleAvailable(FontStyle.Regular) ? FontStyle.Regular : FontStyle.Italic;
                        _font = new Font(Family, Size, Style);
                    }

                return _font;
            }
            // Reads family name, size and style from the given font. Each setter clears the cache
            // only if its value changes.
            set
            {
                Family = value.FontFamily.Name;
                Size = value.Size;
                Style = value.Style;
            }
        }

        [XmlSerializable]
        [TypeConverter(typeof(FontFamilyConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Editor(typeof(FontNameEditor), typeof(UITypeEditor))]
        [Description("Family of font")]
        [DefaultValue("Microsoft Sans Serif")]
        [DisplayName("Family")]
        public string Family
        {
            get { return _family; }
            // Any change clears the cached font so the next Font read rebuilds it.
            set
            {
                if (_family != value)
                {
                    _family = value;
                    _font = null;
                }
            }
        }

        [XmlSerializable]
        [Description("Size of font")]
        [DefaultValue(7)]
        [DisplayName("Size")]
        public float Size
        {
            get { return _size; }
            // Values of 1 or less are ignored, as are unchanged values. For example, setting 0.5
            // keeps the previous size.
            set
            {
                if (_size != value && value > 1)
                {
                    _size = value;
                    _font = null;
                }
            }
        }

        [XmlSerializable]
        [DefaultValue(typeof (FontStyle), "Regular")]
        [Description("Extended styles of font")]
        [DisplayName("Style")]
        [TypeConverter(typeof (LocalizedEnumConverter))]
        public FontStyle Style
        {
            get { return _style; }
            set
            {
                if (_style != value)
                {
                    _style = value;
                    _font = null;
                }
            }
        }

        /// <summary>
        /// Produces "Family,Size,Style". The converter uses this as the string form, and Equals and
        /// GetHashCode compare it.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0},{1},{2}", Family, Size, Style);
        }

        /// <summary>
        /// Null maps to null in both directions, so optional fonts can be assigned either way.
        /// </summary>
        public static implicit operator StoredFont(Font Font)
        {
            return Font == null ? null : new StoredFont(Font);
        }

        public static implicit operator Font(StoredFont Font)
        {
            // The cast to object uses reference comparison and avoids the overloaded == operator
            // defined below.
            return (object)Font == null ? null : Font.Font;
        }

        public static bool operator !=(StoredFont one, Font two)
        {
            return !(one == two);
        }

        /// <summary>
        /// Compares the stored values with the Font's family name, size and style rather than
        /// object identity. Two nulls are equal; a null on only one side is not.
        /// </summary>
        public static bool operator ==(StoredFont one, Font two)
        {
            if ((object)one == null)
                return (object)two == null;
            return two != null && one._family == two.FontFamily.Name && one._size == two.Size && one._style == two.Style;
        }

        /// <summary>
        /// The copy is built through the setters from the default instance. It has no cached Font
        /// and builds its own when asked.
        /// </summary>
        public StoredFont Clone()
        {
            return new StoredFont
                       {
                           Family = Family,
                           Size = Size,
                           Style = Style
                       };
        }

        /// <summary>
        /// Equal whenever the string forms match, so any object whose ToString gives the same text
        /// counts as equal. GetHashCode uses the same text, so the two stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ToString().Equals(obj.ToString());
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }

    /// <summary>
    /// Lets a property grid show a StoredFont as text and expand it into Family, Size and Style. It
    /// also lets a Font be accepted and wrapped.
    /// </summary>
    public class StoredFontConverter : LocalizedExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if ((destinationType == typeof (string)))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if ((destinationType == typeof (string)))
                return value.ToString();
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Whatever the base converter produces is returned unchanged, except that a Font result is
        /// wrapped in a StoredFont.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            object converted = base.ConvertFrom(context, culture, value);
            if ((converted != null) && (converted is Font))
                return new StoredFont((Font) converted);
            else
                return converted;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if ((sourceType == typeof (Font)))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Rebuilds the object from the grid's sub-property values. The family is matched to an
        /// installed font and the size is clamped to the property's range.
        /// </summary>
        public override object CreateInstance(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            float size = GetFontSize(context, propertyValues);
            return new StoredFont(GetFontFamily(propertyValues), size, (FontStyle) propertyValues["Style"]);
        }

        /// <summary>
        /// An exact installed family name is kept. Otherwise the first installed family whose name
        /// starts with the given text is used, and failing that, generic sans serif.
        /// </summary>
        private static string GetFontFamily(System.Collections.IDictionary propertyValues)
        {
            string fontFamilyName = (string) propertyValues["Family"];
            if (FontFamily.Families.Any(f => f.Name == fontFamilyName))
                return fontFamilyName;
            string name = (FontFamily.Families.FirstOrDefault(o => o.Name.StartsWith(fontFamilyName)) ?? FontFamily.GenericSansSerif).Name;
            return name;
        }

        private float GetFontSize(ITypeDescriptorContext context, System.Collections.IDictionary propertyValues)
        {
            float size = (float) propertyValues["Size"];
            // When the edited property has no ValueRangeAttribute, a default-constructed one is
            // used. Its Min and Max apply only if they have values.
            var valueRangeAttribute = (ValueRangeAttribute) context.PropertyDescriptor.Attributes[typeof (ValueRangeAttribute)] ?? new ValueRangeAttribute();
            // Sizes are clamped into the range: with Min 6, a size of 4 becomes 6. A size within
            // the range passes through unchanged.
            if (valueRangeAttribute.Min.HasValue && size < valueRangeAttribute.Min.GetValueOrDefault() && valueRangeAttribute.Min.HasValue)
                size = (float) valueRangeAttribute.Min;
            else if (valueRangeAttribute.Max.HasValue && size > valueRangeAttribute.Max.GetValueOrDefault() && valueRangeAttribute.Max.HasValue)
                size = (float) valueRangeAttribute.Max;
            return size;
        }
    }

    /// <summary>
    /// Reuses the standard font editor by converting to Font before editing and back to StoredFont
    /// afterwards, through the implicit operators.
    /// </summary>
    public class StoredFontEditor : FontEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return (StoredFont)(Font) base.EditValue(context, provider, (Font)(value as StoredFont));
        }

        /// <summary>
        /// The base painter is given the equivalent Font in place of the StoredFont. A value that
        /// is not a StoredFont is passed through unchanged.
        /// </summary>
        public override void PaintValue(PaintValueEventArgs e)
        {
            var font = e.Value as StoredFont;
            if ((object)font != null)
            {
                Font f = font;
                var event2 = new PaintValueEventArgs(e.Context, f, e.Graphics, e.Bounds);
                base.PaintValue(event2);
            }
            else
                base.PaintValue(e);
        }
    }
}
