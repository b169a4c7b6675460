/*
 * Holds one chart series as a vector of DataPoint kept in X order, and turns the part of it on
 * screen into GDI+ drawing. Draw picks a routine from Style.ChartType. Each routine calls
 * GetPoints, which binary-searches for fromIndex, steps back over empty points and collects the
 * non-empty points up to toIndex, plus one point beyond it while the series goes on. GetPoints
 * then maps those points through the assigned Area and the AxisY chosen by AxisType. Per-point
 * DataPointStyle colors and widths override the series pen unless the series is Selected, in which
 * case one shared red pen and brush are used. The class also finds points by timestamp or X index,
 * gives bar-indexed Y access, aligns its length to a master series, writes XML and raises
 * SeriesChanged when data changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Collections.Immutable;
using BRIRETO.Domain.Common.Structures;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.Controls.Chart;
using PointF = System.Drawing.PointF;

namespace BRIRETO.Clients.Charts.Details
{
    /// <summary>
    /// Signature of SeriesChanged; Count is how many points changed, 1 for a single append from Add
    /// and 0 from Clear.
    /// </summary>
    public delegate void SeriesChangedDelegate(DataSeries sender, DataChangedMode DataChangedMode, int Count);

    /// <summary>
    /// Контейнер, предназначенный для отрисовки данных на графике.
    /// Содержит данные для одного временного ряда, например - для свечей.
    /// Для формирования данных используйте <see cref="BRIRETO.Clients.Charts.TimeSeries.TimeSeriesBase"/>, который 
    /// в дальнейшем использует данный класс для отображения графических данных.
    /// </summary>
    public class DataSeries : Series, IEnumerable<DataPoint>, IEnumerable, IDisposable, TimeSeries.IPointStyles, TimeSeries.ITimeArr, IEquatable<DataSeries>
    {
        /// <summary>
        /// Handlers run synchronously inside RaiseSeriesChanged, so they see Points already
        /// replaced.
        /// </summary>
        public event SeriesChangedDelegate SeriesChanged;

        #region static Pen selectedPen = new Pen(Colors.Red);
        //Единожды создавая во время статической инициализации, добиваемся экономии кода, что существенно во время рисования 
        static Pen _selectedPen;
        static Brush _selectedBrush;

        #endregion

        #region static LocalCache<Star> Stars
        /// <summary>
        /// The marker outlines are built once; each is a polygon of radius 1 around the origin,
        /// which DrawStar moves and scales. Diamond and Triangle are plain polygons with 4 and 3
        /// corners, while the Star shapes alternate outer and inner corners.
        /// </summary>
        static readonly Star Diamond = new Star(4, false);
        static readonly Star Triangle = new Star(3, false);
        static readonly Star Star4 = new Star(4, true);
        static readonly Star Star5 = new Star(5, true);
        static readonly Star Star6 = new Star(6, true);
        static readonly Star Star10 = new Star(10, true);


        /// <summary>
        /// Vertex list of a regular polygon or star on the unit circle, with the first vertex
        /// pointing straight up on screen.
        /// </summary>
        class Star
        {
            public readonly PointF[] Points;

            public Star(int count, bool isDouble)
            {
                // A double star needs an inner vertex between each pair of outer ones, so count 5
                // gives 10 points.
                Points = new PointF[count*(isDouble ? 2 : 1)];
                // Angle step between vertices: for count 4 it is 90°, and halving it for a double
                // star gives 45° so the inner points fall midway.
                double offsetAlpha = 2 * Math.PI / count;
                if(isDouble)
                    offsetAlpha /= 2;
                // Starting at -π/2 puts the first vertex at (0, -1), which is the top because
                // screen Y grows downward.
                double alpha = -Math.PI/2;
                for (int i=0; i < Points.Length; i++)
                {
                    double radius = 1;
                    // Odd indices of a double star are the inner vertices at half radius, and they
                    // form the notches between the spikes.
                    if(isDouble && i % 2 == 1)
                    {
                        radius = .5;
                    }

                    Points[i] = new PointF((float)(radius * Math.Cos(alpha)), (float)(radius * Math.Sin(alpha)));

                    alpha += offsetAlpha;
                }
            }

        }
        #endregion

        #region Options
        /// <summary>
        /// Used in the title when the time series has several subseries, written to XML, and
        /// compared by Equals. An empty Name never makes two series equal.
        /// </summary>
        public string Name = string.Empty;

        /// <summary>
        /// Turns a pen or style width into a marker size in pixels; width 2 gives a 3-pixel square
        /// or circle.
        /// </summary>
        private const float PointScale = 1.5f;
        private int _offset;

        /// <summary>
        /// The series' own flag; Visible also requires the owning time series to be visible.
        /// </summary>
        private bool _visible = true;
        private bool _selected;

		/// <summary>
		/// Created on first read of PointStyles, and RecalcClone sets it back to null so a clone
		/// does not share it.
		/// </summary>
		private PointStyles _colorArr;
        #endregion

        /// <summary>
        /// OBSOLETE Будет удален. Добавление элемента в данные, которые лежат в серии. Вместо этого используйте <see cref="BRIRETO.Clients.Charts.TimeSeries.TimeSeriesBase"/>
        /// </summary>
        /// <param name="dp"></param>
        /// <param name="raise_event"></param>
        protected void Add(DataPoint dp, bool raise_event)
        {
            // Append gives back a vector, and it is assigned back to Points; with raise_event
            // false no listener learns of the new point.
            Points = Points.Append(dp);
            if(raise_event)
                RaiseSeriesChanged(DataChangedMode.AddTrail, 1);
        }

        /// <summary>
        /// OBSOLETE Будет удален. Создает пустую точку в данных. Вместо этого используйте <see cref="BRIRETO.Clients.Charts.TimeSeries.TimeSeriesBase"/>
        /// </summary>
        /// <returns></returns>
        protected internal virtual DataPoint CreateEmptyPoint(IndexPoint x, int localX)
        {
            // An empty point keeps its X position but has no value: GetPoints skips it, while
            // IsEmpty and the Y indexer report it as missing.
            return new DataPoint(this, x, localX) {Empty = true};
        }

        /// <summary>
        /// Обновить данные в текущем контейнере согласно данным из мастер контейнера по активным свойствам.
        /// </summary>
        /// <param name="masterSeries"></param>
        public virtual void LocalAlignExt(DataSeries masterSeries)
        {
            // Adds one placeholder per master point past this series' Count, all in a single
            // assignment, each carrying the summed offset of this series and its indicator
            // sources.
            Points = Points.Append(ClonePoints(masterSeries, SummaryOffset));
        }

        /// <summary>
        /// Создать итератор по точкам, полученным из мастер контейнера по активным точкам.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public IEnumerable<DataPoint> ClonePoints(DataSeries source, int offset)
        {
            // The loop starts at this series' Count, not at zero, so only master points not yet
            // mirrored are produced. With 3 points here and 5 in the master it yields copies of
            // master indices 3 and 4; if this series is already as long, it yields nothing.
            for (int i = Count; i < source.Count; i++)
            {
                var p = CreateEmptyPoint(source[i].IndexX, source[i].LocalX);
                p._Offset = offset;
                // An empty color makes the line, step, column and point routines fall back to the
                // series pen or brush color for this point.
                p.Style.Color = System.Drawing.Color.Empty;
                yield return p;
            }
        }

        /// <summary>
        /// Выравнивание данных с учетом имеющихся данных в контейнере
        /// </summary>
        /// <param name="masterSeries"></param>
        public void LocalAlign(DataSeries masterSeries)
        {
            // Extends the series like ClonePoints, but sets no offset or color and reassigns
            // Points once per appended point.
            for (var i = Count; i < masterSeries.Count; i++)
            {
                var p = CreateEmptyPoint(masterSeries[i].IndexX, masterSeries[i].LocalX);

                Points = Points.Append(p);
            }
        }

		/// <summary>
		/// Очистить все данные
		/// </summary>
        public void Clear()
        {
            // Insert mode also makes RaiseSeriesChanged reset the cached title.
            Points = Vector<DataPoint>.Empty;
            RaiseSeriesChanged(DataChangedMode.Insert, 0);
        }

        #region ResetExternalColors

        /// <summary>
        /// Clears the external color and the width override from startingFrom to the end. An empty
        /// series or a negative start does nothing, and a start past the end is clamped to the last
        /// point: with 5 points and startingFrom 9 only index 4 is reset.
        /// </summary>
        public void ResetExternalColors(int startingFrom)
        {
            // Points is read once, so the bounds check and the loop work on the same vector.
            var points = Points;
            if (points == null || points.Count == 0 || startingFrom < 0)
                return;

            for (int i = Math.Min(startingFrom, points.Count - 1); i < points.Count; ++i)
            {
                var style = points[i]?.Style;
                if(style != null)
                {
                    style.ExternalColor = (ExternalColoring)System.Drawing.Color.Empty; 
                    // A width of 0 means no override: the line, step and point routines use a
                    // style width only when it is above zero.
                    style.Width = 0;
                }
            }
        }


        #endregion

        /// <summary>
        /// -1 means every Y component 0..CountY-1 is drawn by the line, spline, step and point
        /// routines. A derived series that returns an index limits them to that component, and the
        /// area and column routines use max(KeyYIndex, 0).
        /// </summary>
        protected virtual int KeyYIndex
        {
            get { return -1; }
        }

        /// <summary>
        /// Draw TimeSeries
        /// <para>Отрисовать указанную часть серии </para>
        /// </summary>
		/// <param name="g"></param>
		/// <param name="fromIndex"></param>
		/// <param name="toIndex"></param>
		/// <param name="lastMode"></param>
        public virtual void Draw(Graphics g, int fromIndex, int toIndex, bool lastMode)
        {
            // lastMode has no effect in this class; the call goes straight to the three-argument
            // overload.
            Draw(g, fromIndex, toIndex);
        }

        /// <summary>
        /// Draw TimeSeries
        /// <para>Отрисовать указанную часть серии </para>
        /// </summary>
		/// <param name="g"></param>
		/// <param name="fromIndex"></param>
		/// <param name="toIndex"></param>
        public virtual void Draw(Graphics g, int fromIndex, int toIndex)
        {
            // Chart types without a case here draw nothing in this method.
            switch (Style.ChartType)
            {
                case SeriesChartType.StepLine:
                    DrawStepLines(g, fromIndex, toIndex);
                    break;

                case SeriesChartType.Point:
                    DrawPoints(g, fromIndex, toIndex);
                    break;

                case SeriesChartType.Line:
                    DrawLines(g, fromIndex, toIndex);
                    break;
                case SeriesChartType.Spline:
                    DrawSplines(g, fromIndex, toIndex);
                    break;

                case SeriesChartType.Range:
                    DrawRange(g, fromIndex, toIndex);
                    break;

                case SeriesChartType.Column:
                    DrawColumns(g, fromIndex, toIndex);
                    break;

                case SeriesChartType.Area:
                case SeriesChartType.SplineArea:
                    DrawArea(g, fromIndex, toIndex);
                    break;
            }

            if (Style.ChartType != SeriesChartType.None)
            {
                DrawMarkers(g, fromIndex, toIndex);
            }
        }

        #region DrawSpline

        /// <summary>
        /// Unpacks the two points into the checked overload, so point-based callers get the same
        /// NaN and infinity guard.
        /// </summary>
        static internal void DrawLine(Graphics g, Pen pen, PointF p1, PointF p2)
        {
            DrawLine(g, pen, p1.X, p1.Y, p2.X, p2.Y);
        }

        /// <summary>
        /// Checks float number to be valid single number (not double.MaxValue, NaN and so on) before drawing
        /// </summary>
        static internal void DrawLine(Graphics g, Pen pen, float x0, float y0, float x1, float y1)
        {
            // A segment with any NaN or infinite coordinate is skipped, and any exception from
            // GDI+ is swallowed, so one bad segment does not stop the rest of the frame.
            try
            {
                if (IsValidDouble(x0) && IsValidDouble(x1) && IsValidDouble(y0) && IsValidDouble(y1))
                    g.DrawLine(pen, x0, y0, x1, y1);
            }
            catch { }
        }

        /// <summary>
        /// Checks if the value is valid (not Infinity or NaN).
        /// </summary>
        /// <param name="x">Value to check.</param>
        /// <returns>True it value it valid.</returns>
        static internal bool IsValidDouble(float x)
        {
            // The float is widened to double for the checks; any finite float, however large,
            // counts as valid.
            return !Double.IsNaN(x) && x != Double.PositiveInfinity && x != Double.NegativeInfinity;
        }

        /// <summary>
        /// Checks if the value is valid (not Infinity or NaN).
        /// </summary>
        /// <param name="pnt">PointF value to check.</param>
        /// <returns>True it value it valid.</returns>
        static internal bool IsValidPoint(PointF pnt)
        {
            return IsValidDouble(pnt.X) && IsValidDouble(pnt.Y);
        }

        /// <summary>
        /// Отрисовка сплайна. 
        /// <para>
        /// Короткий и упрощенный вариант рисования через готовую функцию сглаживания входящих 
        /// точек в графе.
        /// </para>
        /// </summary>
		/// <param name="g"></param>
		/// <param name="fromIndex"></param>
		/// <param name="toIndex"></param>
        void DrawSplines(Graphics g, int fromIndex, int toIndex)
        {
            // A key index draws one spline; otherwise every component gets its own curve.
            if (KeyYIndex != -1)
            {
                DrawSpline(g, fromIndex, toIndex, KeyYIndex);
                return;
            }

            for(int i = 0; i < CountY ; i++)
            {
                DrawSpline(g, fromIndex, toIndex, i);
            }
        }

        /// <summary>
        /// Отрисовка сплайна. 
        /// <para>
        /// Короткий и упрощенный вариант рисования через готовую функцию сглаживания входящих 
        /// точек в графе.
        /// </para>
        /// </summary>
        /// <param name="g"></param>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        /// <param name="i"></param>
        void DrawSpline(Graphics g, int fromIndex, int toIndex, int i)
        {
            // DrawCurve needs at least two points, so a single visible point draws nothing.
            var points = GetPoints(fromIndex, toIndex, i);
            if (points.Length > 1)
            {
                g.DrawCurve(CurrentPen, points); 
            }
        }
        #endregion

        #region DrawStepLine
        void DrawStepLines(Graphics g, int fromIndex, int toIndex)
        {
            if (KeyYIndex != -1)
            {
                DrawStepLine(g, fromIndex, toIndex, KeyYIndex);
                return;
            }

            for(int i = 0 ; i < CountY ; i++)
            {
                DrawStepLine(g, fromIndex, toIndex, i);
            }
        }

        void DrawStepLine(Graphics g, int fromIndex, int toIndex, int i_series)
        {
            // GetPoints fills styles in step with the points, so styles[i] belongs to
            // allPoints[i].
            System.Collections.Generic.List<DataPointStyle> styles = new System.Collections.Generic.List<DataPointStyle>();
            var allPoints = GetPoints(fromIndex, toIndex, i_series, styles);
            if (allPoints.Length <= 1)
                return;

            var brokenLine = new PointF[allPoints.Length * 2 - 1];

            for (int i = 1; i < allPoints.Length; i++)
            {
                brokenLine[i * 2 - 1] = new PointF(allPoints[i].X, allPoints[i - 1].Y);
                brokenLine[i * 2] = allPoints[i];
            }

            brokenLine[0] = allPoints[0];

            // The pen is cloned so that the color and width changes per segment never touch
            // Style.Pen or the shared selected pen; the using block disposes it.
            using (var clonePen = CurrentPen.Clone() as Pen)
            {
                for (int i = 0; i < allPoints.Length - 1; i++)
                {
                    float x0 = allPoints[i].X;
                    float y0Copy = allPoints[i].Y;
                    float x1 = allPoints[i + 1].X;
                    float y1Copy = allPoints[i + 1].Y;

                    // Each segment uses the style of its left point. A selected series keeps the
                    // selected pen for every segment.
                    if (!Selected)
                    {
                        DataPointStyle style = styles[i];
                        clonePen.Color = style.Color != Color.Empty ? style.Color : CurrentPen.Color;
                        clonePen.Width = style.Width > 0 ? style.Width : CurrentPen.Width;
                    }

                    // The value holds flat until the next X and then jumps: from (10,50) to
                    // (20,30) this draws (10,50)-(20,50) and then (20,50)-(20,30).
                    DrawLine(g, clonePen, x0, y0Copy, x1, y0Copy);
                    DrawLine(g, clonePen, x1, y0Copy, x1, y1Copy);
                }
            }
        }
        #endregion

        #region DrawArea
        private void DrawArea(Graphics g, int fromIndex, int toIndex)
        {

            // An area fills a single component: the key index, or component 0 when KeyYIndex is
            // -1.
            var index = Math.Max(KeyYIndex, 0);
            var allPoints = GetPoints(fromIndex, toIndex, index);
            // Pixel row of the value 0, used as the floor of the filled polygon.
            var y0Copy = AxisY.ValueToPixels(0);

            if (allPoints.Length <= 1)
                return;

            // Two extra vertices close the shape down to the zero row: (last X, zero) and then
            // (first X, zero). For points at X 10..30 the polygon ends ...(30,y), (30,zero),
            // (10,zero).
            Array.Resize(ref allPoints, allPoints.Length + 2);

            allPoints[allPoints.Length - 1] = new PointF(allPoints[0].X, y0Copy);
            allPoints[allPoints.Length - 2] = new PointF(allPoints[allPoints.Length - 3].X, y0Copy);

            try
            {
                // FillPolygon errors are swallowed, as in DrawLine.
                g.FillPolygon(CurrentBrush, allPoints);
            }
            catch { }
        }
        #endregion

        #region DrawColumn
        /// <summary>
        /// Draws each point as a vertical line from the zero baseline to its value, with a pen as
        /// wide as half the chart's X scale.
        /// </summary>
        private void DrawColumns(Graphics g, int fromIndex, int toIndex)
        {
            var area = AssignedArea;
            if (area == null)
                return;

            // Half the X scale rounded up: XScale 7 gives 4 pixels. An infinite result falls back
            // to 1 pixel.
            float width = (float)Math.Ceiling(area.Chart.XScale * 0.5f);
            if (double.IsInfinity(width))
                width = 1;

            using (Pen pen = CurrentPen.Clone() as Pen)
            {
                pen.Width = width;

                var index = Math.Max(KeyYIndex, 0);

                var styles = new System.Collections.Generic.List<DataPointStyle>(toIndex - fromIndex + 1);
                var allPoints = GetPoints(fromIndex, toIndex, index, styles);

                var zeroY = AxisY.ValueToPixels(0);
                // The baseline is clamped into the area, so when 0 lies off the axis the columns
                // start at the nearest edge; with PhysicalHeight 300 and a zero row of 450 they
                // start at 300.
                zeroY = Math.Min(area.PhysicalHeight, Math.Max(0, zeroY));

                for (int i = 0; i < allPoints.Length; i++)
                {
                    PointF point = allPoints[i];

                    // Points whose pixel Y is NaN or infinite get no column.
                    if (double.IsInfinity(allPoints[i].Y) || double.IsNaN(allPoints[i].Y))
                        continue;

                    //Если нулевой отсчёт совпадает с округлённой координатой, то смещаемся на один пиксел выше
                    //http://stackoverflow.com/questions/16873604/infragistics-render-column-chart-too-slow
                    if (GFTools.EqualDouble(point.Y, zeroY, 1))
                        point.Y = zeroY - 1;
                    else
                        point.Y = zeroY;

                    if (!Selected)
                    {
                        pen.Color = styles[i].Color != Color.Empty ? styles[i].Color : CurrentPen.Color;
                        // A style width is added to the column width here, not used in its place:
                        // a column width of 4 with style width 2 gives 6.
                        pen.Width = styles[i].Width > 0 ? width + styles[i].Width : width;
                    }
                    DrawLine(g, pen, point, allPoints[i]);
                }
            }
        }
        #endregion

        #region DrawRange
        /// <summary>
        /// Fills the band between component 0 and component 1. Component 0 is traced left to right
        /// and component 1 right to left, so the closed polygon covers the space between them. Two
        /// vertices or fewer in total draw nothing.
        /// </summary>
        private void DrawRange(Graphics g, int fromIndex, int toIndex)
        {
            var points = GetPoints(fromIndex, toIndex, 0);
            var points2 = GetPoints(fromIndex, toIndex, 1);
            if (points.Length + points2.Length <= 2)
                return;

            var allPoints = new PointF[points.Length + points2.Length];

            points.CopyTo(allPoints, 0);

            Array.Reverse(points2, 0, points2.Length);

            points2.CopyTo(allPoints, points.Length);

            try
            {
                g.FillPolygon(CurrentBrush, allPoints);
            }
            catch { }

        }
        #endregion

        #region DrawLines (точки окрашиваются в цвет линии)
        /// <summary>
        /// Отрисовка линий графика с заданным цветом за экраном.
        /// </summary>
		/// <param name="g"></param>
		/// <param name="fromIndex"></param>
		/// <param name="toIndex"></param>
		protected void DrawLines(Graphics g, int fromIndex, int toIndex)
        {
            // Graphics state is saved so the antialias switch does not leak into later drawing;
            // the finally block restores it even after the early return. Only solid pens are
            // antialiased.
            var saver = g.Save();
            try
            {
                if (CurrentPen.DashStyle == DashStyle.Solid)
                    ChartControl.SetAntiAlias(g, true);

                if (KeyYIndex == -1)
                {
                    for (var iy = 0; iy < CountY; ++iy)
                    {
                        DrawLines(g, fromIndex, toIndex, iy);
                    }
                    return;
                }

                DrawLines(g, fromIndex, toIndex, KeyYIndex);
            }
            finally
            {
                g.Restore(saver);
            }
        }

        /// <summary>
        /// Отрисовка линий графика с заданным цветом за экраном.
        /// </summary>
		/// <param name="g"></param>
		/// <param name="fromIndex"></param>
		/// <param name="toIndex"></param>
		/// <param name="i_subseries"></param>
        protected void DrawLines(Graphics g, int fromIndex, int toIndex, int i_subseries)
        {
            // Draws one component as a polyline whose segments can differ in color and width.
            System.Collections.Generic.List<DataPointStyle> styles = new System.Collections.Generic.List<DataPointStyle>();
            var allPoints = GetPoints(fromIndex, toIndex, i_subseries, styles);
            if (allPoints.Length > 1)
            {
                // iNaN counts the points dropped so far, and each kept point moves left by that
                // count, with its style kept in step. Pixel Y that is NaN, infinite or beyond
                // ±10000 is dropped. For Y values [5, NaN, 7, 20000, 9] the result is [5, 7, 9],
                // and the line joins 5 to 7 directly.
                int iNaN = 0;
                for (int i = 0; i < allPoints.Length; i++)
                {
                    var f = allPoints[i].Y;
                    if (double.IsInfinity(f) || double.IsNaN(f) || Math.Abs(f) > 10000d)
                        iNaN++;
                    else if (iNaN > 0)
                    {
                        allPoints[i - iNaN] = allPoints[i];
                        styles[i - iNaN] = styles[i];
                    }
                }

                if (iNaN > 0)
                {
                    // The tail that is left after the shift is cut off, from both the array and
                    // the style list.
                    Array.Resize(ref allPoints, allPoints.Length - iNaN);
                    styles.RemoveRange(styles.Count - iNaN, iNaN);
                }

                if (allPoints.Length <= 1)
                    return;

                using (var clonePen = CurrentPen.Clone() as Pen)
                {
                    int count = allPoints.Length - 1;

                    // Selected is read once, so the whole polyline uses one coloring rule.
                    bool isSelected = Selected;
                    for (int i = 0; i < count; i++)
                    {
                        if (!isSelected)
                        {
                            clonePen.Color = styles[i].Color != Color.Empty ? styles[i].Color : CurrentPen.Color;
                            clonePen.Width = styles[i].Width > 0 ? styles[i].Width : CurrentPen.Width;
                        }

                        // Each segment takes the style of its starting point, as in the step
                        // routine.
                        DrawLine(g, clonePen, allPoints[i], allPoints[i + 1]);
                    }
                }
            }
        }
        #endregion

        #region GetPoints

        /// <summary>
        /// Get Current DataSeries visible points
        /// <para>Get visible data</para>
        /// </summary>
		/// <param name="fromIndex"></param>
		/// <param name="toIndex"></param>
		/// <param name="subseries"></param>
		/// <returns></returns>
        protected PointF[] GetPoints(int fromIndex, int toIndex, int subseries)
        {
            // Gives no style list and keeps the last point.
            return GetPoints(fromIndex, toIndex, subseries, (System.Collections.Generic.List<DataPointStyle>) null, false);
        }

        /// <summary>
        /// Get Current DataSeries visible points
        /// <para>Get visible data</para>
        /// </summary>
        /// <param name="fromIndex"></param>
        /// <param name="toIndex"></param>
        /// <param name="subseries"></param>
        /// <param name="isRemoveLast"></param>
        /// <returns></returns>
        protected PointF[] GetPoints(int fromIndex, int toIndex, int subseries, bool isRemoveLast)
	    {
	        // Same as the full overload with no style list collected.
	        return GetPoints(fromIndex, toIndex, subseries, (System.Collections.Generic.List<DataPointStyle>) null, isRemoveLast);
	    }

        /// <summary>
        /// Ссылка на отображаемую ось
        /// <para>Может вернуть null если контейнер серии еще не привязан или не выбрана ось для отображения.</para>
        /// </summary>
        public AxisY AxisY
        {
            // Only AxisType.Left uses the area's AxisY; every other value, including the Right
            // default when there is no time series, uses AxisY2.
            get
            {
                var area = AssignedArea;
                if (area == null)
                    return null;

                if (AxisType != AxisType.Left)
                    return area.AxisY2;

                return area.AxisY;
            }
        }

        /// <summary>
        /// Get Current DataSeries visible points
        /// <para>Get visible data</para>
        /// </summary>
		/// <param name="fromIndex"></param>
		/// <param name="toIndex"></param>
		/// <param name="subseries"></param>
		/// <param name="styles"></param>
		/// <returns></returns>
        protected PointF[] GetPoints(int fromIndex, int toIndex, int subseries, System.Collections.Generic.List<DataPointStyle> styles)
        {
            // Collects styles and keeps the last point.
            return GetPoints(fromIndex, toIndex, subseries, styles, false);
        }

        /// <summary>
        /// Get Current DataSeries visible points
        /// <para>Get visible data</para>
        /// </summary>
		/// <param name="fromIndex"></param>
		/// <param name="toIndex"></param>
		/// <param name="subseries"></param>
		/// <param name="styles"></param>
		/// <returns></returns>
        protected PointF[] GetPoints(int fromIndex, int toIndex, int subseries, System.Collections.Generic.List<DataPointStyle> styles = null, bool isRemoveLast = false, bool middle = true)
        {
            // An unassigned series gives an empty array, so callers draw nothing.
            Area area = AssignedArea;
            if (area == null)
                return new PointF[] { };

            // The list is sized for one point per index in the window.
            var listPoints = new System.Collections.Generic.List<PointF>(toIndex - fromIndex + 1);

            // The probe is built from fromIndex only, and the comparer looks at X alone, so the
            // search relies on Points being sorted by X.
            var searchingPoint = new DataPoint(null, new IndexPoint(DateTime.MinValue, fromIndex), 0);
            int curPointIndex = Points.BinarySearch(searchingPoint, (x, y) => x.X.CompareTo(y.X));
            // When no point has that X, the complement of the result is the insertion point,
            // meaning the first point with a larger X.
            if (curPointIndex < 0)
                curPointIndex = ~curPointIndex;

            //Надо захватить одну эмпти точку за правым краем экрана для рисования линий
            if (curPointIndex < Count)
                for (; curPointIndex > 0 && this[curPointIndex].Empty; --curPointIndex) { }

            var lastPoint = LastVisible;
            // When the last non-empty point lies more than one index past toIndex, the first point
            // beyond toIndex is still taken, so lines run to the right edge. With toIndex 50 and
            // the last value at 60, the point at 51 is included and the loop stops at 52.
            bool needInterval = (lastPoint != null) && (toIndex < lastPoint.X - 1);

            bool isRemovedLast = false;
            for (int i = curPointIndex; i < Count; i++)
            {
                var point = this[i];

                if (point == null)
                    continue;

                if (point.X > toIndex)
                {
                    if (!needInterval) break;
                    needInterval = false;
                }

                if (!point.Empty)
                {
                    // Keeps track of whether the latest point added is the series' final element;
                    // the isRemoveLast option uses this to drop it.
                    isRemovedLast = i == Count - 1;

                    listPoints.Add(point.ToPointF(subseries));
                    styles?.Add(point.Style);
                }
            }

            PointF[] result;
            if (isRemoveLast & isRemovedLast)
            {
                // Here at least one point was added, so Count - 1 is never negative.
                result = new PointF[listPoints.Count - 1];
                listPoints.CopyTo(0, result, 0, listPoints.Count - 1);
            }
            else
                result = listPoints.ToArray();

            // The area maps the array in place through the chosen axis, with middle passed on.
            // Callers then treat the values as pixels and compare them with ValueToPixels results.
            area.TransformPoints(result, AxisY, middle);

            return result;
        }

        #endregion

        #region DrawPoints
        /// <summary>
        /// Markers are drawn with antialiasing, and the earlier Graphics state is restored
        /// afterwards.
        /// </summary>
        private void DrawPoints(Graphics g, int fromIndex, int toIndex)
        {
            var state = g.Save();
            ChartControl.SetAntiAlias(g, true);

            if (KeyYIndex != -1)
            {
                DrawPoints(g, fromIndex, toIndex, KeyYIndex);
            }
            else
            {
                for (int i = 0; i < CountY; i++)
                {
                    DrawPoints(g, fromIndex, toIndex, i);
                }
            }
            g.Restore(state);
        }

        private void DrawPoints(Graphics g, int fromIndex, int toIndex, int i)
        {
            var styles = new System.Collections.Generic.List<DataPointStyle>(toIndex - fromIndex + 1);
            var allPoints = GetPoints(fromIndex, toIndex, i, styles);

            // A SolidBrush is made only when a point's style color differs from the previous one,
            // and is disposed when replaced or at the end. The series brush is not owned here and
            // is never disposed.
            var lastColor = System.Drawing.Color.Empty;
            var ownBrush = false;
            var brush = CurrentBrush;

            for (int ip = 0; ip < allPoints.Length; ip++)
            {
                // The pen width, truncated to int, is the default marker width.
                int w = (int)CurrentPen.Width;
                if (styles[ip].Color != System.Drawing.Color.Empty && !Selected)
                {
                    if (styles[ip].Color != lastColor)
                    {
                        if (ownBrush)
                            brush.Dispose();
                        brush = new SolidBrush(styles[ip].Color);
                        ownBrush = true;
                        lastColor = styles[ip].Color;
                    }
                }
                else
                {

                    if (ownBrush)
                        brush.Dispose();
                    brush = CurrentBrush;
                    ownBrush = false;
                    // lastColor takes the pen color so a Cross drawn without a style color uses
                    // the current pen color, which is red when selected.
                    lastColor = CurrentPen.Color;
                }
                // A positive style width replaces the default, unless the series is selected.
                if (styles[ip].Width > 0 && !Selected)
                    w = styles[ip].Width;
                var point = allPoints[ip];

                switch (Style.MarkerStyle)
                {
                    // With no marker style every point is skipped, though the brushes above are
                    // still switched.
                    case MarkerStyle.None: continue;
                    case MarkerStyle.Square:
                        DrawSquare(g, brush, point, w);
                        break;
                    case MarkerStyle.Circle:
                        DrawCircle(g, brush, point, w);
                        break;
                    case MarkerStyle.Cross:
                        // A cross is stroked with a pen in lastColor, not filled with the brush.
                        DrawCross(g, lastColor, point, w);
                        break;

                    case MarkerStyle.Diamond:
                    case MarkerStyle.Triangle:
                    case MarkerStyle.Star4:
                    case MarkerStyle.Star5:
                    case MarkerStyle.Star6:
                    case MarkerStyle.Star10:
                        DrawStar(g, brush, point, GetStar(Style.MarkerStyle), w);
                        break;

                    // Marker styles not listed here are drawn as squares.
                    default:
                        DrawSquare(g, brush, point, w);
                        break;
                }
            }

            if (ownBrush)
                brush.Dispose();
        }

        private void DrawStar(Graphics g, Brush brush, PointF pnt, Star star, int width)
        {
            // The unit polygon is scaled by size, so width 2 gives size 3 and a star 6 pixels
            // across.
            float size = width * PointScale;

            if (!IsValidDouble(size) || !IsValidPoint(pnt))
                return;

            var gs = g.Save();
            try
            {
                // With the default prepend order the polygon is first scaled around the origin and
                // then moved to the point. The transform is undone in finally.
                g.TranslateTransform(pnt.X, pnt.Y);
                g.ScaleTransform(size, size);
                g.FillPolygon(brush, star.Points, FillMode.Alternate);
            }
            catch { }
            finally
            {
                g.Restore(gs);
            }
        }

        /// <summary>
        /// Star10 is returned for Star10 and for any style not matched above.
        /// </summary>
        private Star GetStar(MarkerStyle markerStyle)
        {
            switch (markerStyle)
            {
                case MarkerStyle.Diamond:
                    return Diamond;
                case MarkerStyle.Triangle:
                    return Triangle;
                case MarkerStyle.Star4:
                    return Star4;
                case MarkerStyle.Star5:
                    return Star5;
                case MarkerStyle.Star6:
                    return Star6;

                default:
                    return Star10;
            }
        }

        /// <summary>
        /// Draws a plus sign size pixels long in each direction, using a 1-pixel pen that is
        /// disposed afterwards.
        /// </summary>
        private void DrawCross(Graphics g, System.Drawing.Color lastColor, PointF pointF, int width)
        {
            using (var pen = new Pen(lastColor))
            {
                float size = width * PointScale;
                DrawLine(g, pen, pointF.X, pointF.Y - size / 2, pointF.X, pointF.Y + size / 2);
                DrawLine(g, pen, pointF.X - size / 2, pointF.Y, pointF.X + size / 2, pointF.Y);
            }
        }

        /// <summary>
        /// size is the diameter, and the circle is centred on the point.
        /// </summary>
        private void DrawCircle(Graphics g, Brush brush, PointF pointF, int width)
        {
            float size = width * PointScale;
            if (IsValidDouble(size) && IsValidPoint(pointF))
                g.FillEllipse(brush, pointF.X - size / 2, pointF.Y - size / 2, size, size);
        }

        /// <summary>
        /// size is the side length, and the square is centred on the point.
        /// </summary>
        private void DrawSquare(Graphics g, Brush brush, PointF pointF, int width)
        {
            float size = width * PointScale;
            if (IsValidDouble(size) && IsValidPoint(pointF))
                g.FillRectangle(brush, pointF.X - size / 2, pointF.Y - size / 2, size, size);
        }
        #endregion DrawPoints

        #region DrawMarkers
        private void DrawMarkers(Graphics g, int fromIndex, int toIndex)
        {

        }
        #endregion DrawMarkers

        #region CountY

        /// <summary>
        /// Количество точек на одной временной отметки
        /// </summary>
        public virtual int CountY { get { return 1; } }

        /// <summary>
        /// Рассчет количества всех доступных точек на одной отметке времени
        /// </summary>
        public virtual int AllCountY { get { return CountY; } }

        /// <summary>
        /// One name per Y component; this class has one component, named after the series.
        /// </summary>
        public virtual string[] YValueNames
        {
            get { return new[] { Name }; }
        }

        public virtual IEnumerable<SeriesChartType> AvailableSeriesTypes
        {
            get
            {
                // Range is offered only with more than one component, because DrawRange reads
                // components 0 and 1.
                if (CountY != 1)
                {
                    return new[] { SeriesChartType.Point, SeriesChartType.Line, SeriesChartType.Column, SeriesChartType.Area, SeriesChartType.Spline, SeriesChartType.StepLine, SeriesChartType.Range };
                }

                return new[] { SeriesChartType.Point, SeriesChartType.Line, SeriesChartType.Column, SeriesChartType.Area, SeriesChartType.Spline, SeriesChartType.StepLine };
            }
        }

        #endregion CountY

        #region RaiseSeriesChanged(DataChangedMode Mode, Int32 Count)

        /// <summary>
        /// Вызов события с модификацией графика. Обработчиком этого события является контейнер <see cref="BRIRETO.Clients.Charts.TimeSeries.TimeSeriesBase "/>
        /// </summary>
		/// <param name="Mode"></param>
		/// <param name="Count"></param>
		internal void RaiseSeriesChanged(DataChangedMode Mode, int Count)
        {
            // The title depends on the subseries count and on Name, so an Insert clears the cache
            // and the next read of Text rebuilds it.
            if (Mode == DataChangedMode.Insert)
                _cachedTitle.Reset();

            if (SeriesChanged != null)
                SeriesChanged(this, Mode, Count);
        }

        #endregion RaiseSeriesChanged	(DataChangedMode Mode, Int32 Count)

        #region IEnumerator

        /// <summary>
        /// Итератор по точкам.
        /// <para>Возвращает точки, которые входят в список контейнера</para>
        /// </summary>
		/// <returns>IEnumerator.GetEnumerator Method_Point In WinForms.ChartEx</returns>
		public IEnumerator<DataPoint> GetEnumerator()
        {
            // Points is read once when enumeration starts, and that vector is walked.
            var points = Points;
            for (int i = 0; i < points.Count; i++)
                yield return points[i];
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IEnumerator

        /// <summary>
        /// Обнуление привязки к стилю оси. Используется только контейнером.
        /// </summary>
        public virtual void Dispose()
        {
            // Setting Style to null goes through the setter, which unsubscribes from the old
            // ChartStyle and disposes it.
            Style = null;
        }

        /// <summary>
        /// Поиск точки данных по метке времени.
        /// </summary>
		/// <param name="timestamp"></param>
		/// <param name="orNearest"></param>
		/// <returns></returns>
        public DataPoint Find(DateTime timestamp, bool orNearest)
        {
            // null is the probe. The comparer puts the target timestamp in place of a null
            // argument, so the probe works on either side. This relies on Points being sorted by
            // Timestamp.
            var bi = Points.BinarySearch(null, (x, y) =>
            {
                var ts1 = x != null ? x.Timestamp : timestamp;
                var ts2 = y != null ? y.Timestamp : timestamp;
                return ts1.CompareTo(ts2);
            });

            if (bi < 0)
            {
                if (!orNearest)
                    return null;

                // When the timestamp is missing, the point just before the insertion point is
                // taken, clamped to the valid range. For 10:00, 10:05, 10:10 and a search for
                // 10:07 it returns 10:05; a time before all points gives index 0; an empty series
                // gives -1, and the indexer returns null.
                bi = Math.Min(Math.Max(0, ~bi - 1), Count - 1);
            }

            return this[bi];
        }

        /// <summary>
        /// Поиск точки данных по абсолютному индексу индикатору.
        /// </summary>
		/// <param name="indexX"></param>
		/// <param name="orNearest"></param>
		/// <returns></returns>
        public DataPoint Find(int indexX, bool orNearest)
        {
            // Finds a point by X. An empty series, or a first point without IndexX, gives null.
            if (Count == 0)
                return null;

            if (this[0]?.IndexX == null)
                return null;

            // Below the first X, the first point is the nearest.
            if (indexX < FirstX)
            {
                if (!orNearest)
                    return null;

                return this[0];
            }

            // Above the last X, the last point is the nearest.
            if (this[Count - 1].IndexX != null && indexX > LastX)
            {
                if (!orNearest)
                    return null;

                return this[Count - 1];
            }

            // The first guess assumes X values without gaps: FirstX 100 and indexX 105 give n = 5,
            // capped at the last index.
            int n = Math.Min(indexX - FirstX, Count - 1);

            int previous_sign = 0;
            do
            {
                var point = this[n];

                // A point with no IndexX counts as lying to the right of the target, so the walk
                // moves left past it.
                int sign = -1;
                if (point.IndexX != null)
                    sign = Math.Sign(indexX - point.X);

                if (sign == 0)
                    return point;

                // A change of direction means the target falls in a gap between two points, and
                // the current point is returned as the nearest.
                if (previous_sign != 0 && sign != previous_sign)
                {
                    if (!orNearest)
                        return null;

                    return point;
                }

                previous_sign = sign;

                // Steps one point toward the target, in the direction of the last comparison.
                n += previous_sign;
                if (n < 0)
                {
                    if (!orNearest)
                        return null;

                    return this[0];
                }
            } while (n <= Count);

            if (orNearest)
                return this[Count - 1];

            return null;
        }

        /// <summary>
        /// Adds one data box entry per visible Y component, but only when the time series shows a
        /// data box and the series color is neither transparent nor empty.
        /// </summary>
        internal virtual void GetDataBoxData(int position, NamedDataPairs output)
        {
            var ys = VisibleYs;
            for (var i = 0; i < ys.Length; i++)
            {
                if (TimeSeries.ShowDataBox && Style.Color != Color.Transparent && Style.Color != Color.Empty)
                {
                    output.Add(new SeriesNamedDataPair(this, ys[i], position));
                }
            }
        }

        /// <summary>
        /// Multi-value chart types, and series with no key index, expose every component
        /// 0..CountY-1; otherwise only the key component is exposed, or 0 when the key is negative.
        /// </summary>
        public int[] VisibleYs
        {
            get
            {
                if(Style.ChartType == SeriesChartType.CandleStick ||
                    Style.ChartType == SeriesChartType.HL ||
                    Style.ChartType == SeriesChartType.HLC ||
                    Style.ChartType == SeriesChartType.OHLC ||
                    Style.ChartType == SeriesChartType.Stock ||
                    Style.ChartType == SeriesChartType.Range ||
                    Style.ChartType == SeriesChartType.Stripe ||
                    KeyYIndex == -1)
                {
                    var res = new int[CountY];
                    for (int i = 0; i < CountY; ++i)
                        res[i] = i;

                    return res;
                }

                return new[] { Math.Max(KeyYIndex, 0) };
            }
        }

        /// <summary>
        /// Writes one element named after the runtime type, with its attributes and then a points
        /// child. The try/finally blocks close both elements even if a write throws.
        /// </summary>
        internal void WriteXml(XmlWriter xtw)
        {
            xtw.WriteStartElement(GetType().Name);
            try
            {
                xtw.WriteAttributeString("Name", Name);

                if (TimeSeries != null)
                {
                    xtw.WriteAttributeString("TimeSeries", TimeSeries.Title);
                    // The TimeSeries attributes are written only when the series belongs to one.
                    xtw.WriteAttributeString("TimeSeriesID", TimeSeries.ID.ToString());
                }

                xtw.WriteAttributeString("Offset", Offset.ToString());
                xtw.WriteAttributeString("Selected", Selected.ToString());
                xtw.WriteAttributeString("CountY", CountY.ToString());
                xtw.WriteAttributeString("Visible", Visible.ToString());
                xtw.WriteAttributeString("ChartType", Style.ChartType.ToString());

                xtw.WriteStartElement("points");
                try
                {
                    // Count comes before the point elements, so a reader knows how many to expect.
                    xtw.WriteAttributeString("Count", Count.ToString());
                    foreach (var p in Points)
                        p.WriteXml(xtw);
                }
                finally
                {
                    xtw.WriteEndElement();
                }
            }
            finally
            {
                xtw.WriteEndElement();
            }
        }

        /// <summary>
        /// Kept in X order, since GetPoints relies on that for its binary search. It starts empty
        /// and is replaced as a whole on every change in this class.
        /// </summary>
        protected internal virtual Vector<DataPoint> Points { get; set; } = Vector<DataPoint>.Empty;

        /// <summary>
        /// Shorter constructors chain down: visible defaults to true, and a new ChartStyle is
        /// created.
        /// </summary>
        public DataSeries(TimeSeriesBase timeSeries, string name) : this(timeSeries, name, true) { }
        public DataSeries(TimeSeriesBase timeSeries, string name, bool visible) : this(timeSeries, name, new ChartStyle())
        {
            // Visible is set after construction; its InvalidateAll does nothing until an area is
            // assigned.
            Visible = visible;
        }

        /// <summary>
        /// Style is set through the property so the series subscribes to its Changed event. The
        /// title is built lazily from TimeSeries, which must therefore be non-null by the first
        /// read of Text.
        /// </summary>
        public DataSeries(TimeSeriesBase timeSeries, string name, ChartStyle style)
        {
            TimeSeries = timeSeries;
            Name = name;
            Style = style;
            _cachedTitle = new LazyValue<string>(this.InitTitle);
            ZOrder = -1;
        }

        /// <summary>
        /// Точка серии по прямому индексу или null, если индекс вне диапазона
        /// </summary>
        public DataPoint this[int index]
        {
            // An index out of range gives null instead of throwing, and callers such as GetPoint
            // and Find rely on this.
            get
            {
                var points = Points;
                if (0 <= index && index < points.Count)
                    return points[index];

                return null;
            }
        }

        /// <summary>
        /// Количество точек в серии
        /// </summary>
        public int Count
        {
            get { return Points.Count; }
        }

        /// <summary>
        /// Maps Bar through ToDirectIndex for the given order and then uses the bounds-checked
        /// indexer, so a bar out of range gives null.
        /// </summary>
        private DataPoint GetPoint(int Bar, SeriesOrder SeriesOrder)
        {
            Bar = ToDirectIndex(Bar, SeriesOrder);
            var p = this[Bar];
            return p;
        }

        /// <summary>
        /// Check that point exist.
        /// Used only in Code Formula.
        /// </summary>
        /// <param name="BarDirectIndex">Direct Bar index</param>
        /// <returns>true if point exist, else false</returns>
        public override bool IsEmpty(int BarDirectIndex)
        {
            // The argument is already a direct index, so Direct order is passed.
            DataPoint p = GetPoint(BarDirectIndex, SeriesOrder.Direct);

            return p == null || p.Empty;
        }

		/// <summary>
		/// Get Y value by ordering.
		/// May be NaN. If missed. 
		/// Used only in Code Formula
		/// </summary>
		/// <param name="Bar">Count from (0...) in source series</param>
		/// <param name="SeriesOrder">0-Direct, 1-Back</param>
		/// <returns>Y Value</returns>
		public override double this[int Bar, SeriesOrder SeriesOrder]
        {
            get
            {
                var p = GetPoint(Bar, SeriesOrder);
                // A missing or empty point reads as NaN.
                if (p == null || p.Empty)
                    return double.NaN;

                return p.Y;
            }
            set
            {
                var p = GetPoint(Bar, SeriesOrder);
                if (p == null)
                    return;

                // Writing NaN marks the point empty and keeps its old Y; any other value clears
                // Empty and stores it. Bars out of range are ignored.
                p.Empty = double.IsNaN(value);
                if(!p.Empty)
                    p.Y = value;
            }
        }

        /// <summary>
        /// Number of points in series
        /// </summary>
        public override int Length { get { return Count; } }

        /// <summary>
        /// Check if series is a colorer
        /// </summary>
        public bool IsColorer => TimeSeries.Context?.ResultScale == AreaScale.None;

		public override PointStyles PointStyles
		{
			// Created on first read and kept afterwards.
			get { return _colorArr ?? (_colorArr = new PointStyles(this)); }
		}

        /// <summary>
        /// The series serves as its own timestamp array through the explicit ITimeArr indexer
        /// below.
        /// </summary>
        public override ITimeArr Timestamps { get { return this; } }

        /// <summary>
        /// The title is computed once by InitTitle and cached until an Insert change resets it.
        /// </summary>
        public override string Text { get { return _cachedTitle.Value; } }

		DataPointStyle TimeSeries.IPointStyles.this[int Bar, SeriesOrder SeriesOrder]
        {
            // A missing point gives a null style.
            get { return GetPoint(Bar, SeriesOrder)?.Style; }
        }

        DateTime TimeSeries.ITimeArr.this[int Bar]
        {
            get
            {
                var ts = DateTime.MinValue;

                // Bar is read in Back order, and negative bars are clamped to 0.
                var p = GetPoint(Math.Max(0, Bar), SeriesOrder.Back);
                if (p != null)
                {
                    if (p is StockPoint)
                    {
                        // Stock points report their close time; other points report their own
                        // Timestamp.
                        ts = (p as StockPoint).CloseTimestamp;
                    }
                    else
                        ts = p.Timestamp;

                    // DateTime.MaxValue is replaced by the current local time, while a missing
                    // point keeps DateTime.MinValue.
                    if (ts == DateTime.MaxValue)
                        ts = DateTime.Now;
                }
                return ts;
            }
        }

        /// <summary>
        /// Первый видимый точка серии <see cref="DataPoint"/>
        /// </summary>
        public int FirstX
        {
            get
            {
                // 0 for an empty series; otherwise the X of element 0, even when that point is
                // empty.
                return this.Count <= 0 ? 0 : this[0].X;
            }
        }

        /// <summary>
        /// Последняя точка серии <see cref="DataPoint"/> из видимых
        /// </summary>
        public int LastX
        {
            get
            {
                // 0 for an empty series; otherwise the X of the last element, empty or not.
                return this.Count <= 0 ? 0 : this[Count - 1].X;
            }
        }

        /// <summary>
        /// Последняя видимая точка поверх которой проходит ось времени <see cref="DataPoint"/>
        /// </summary>
        public DataPoint LastVisible
        {
            get
            {
                // Scans from the end for the first non-empty point; if there is none, the result
                // is null. GetPoints uses it to decide whether to draw one point past the window.
                var p = Points;
                for (var i = p.Count - 1; i >= 0; --i)
                {
                    var point = p[i];
                    if (!point.Empty)
                        return point;
                }

                return null;
            }
        }

        public ChartStyle Style
        {
            get { return _style; }
            set
            {
                // Assigning the same style again changes nothing.
                if (_style == value)
                    return;
                if(_style != null)
                {
                    _style.Changed -= Style_Changed;
                    // The replaced style is disposed, so a ChartStyle given to a series should not
                    // be used elsewhere once it is replaced.
                    _style.Dispose();
                }

                _style = value;
                if(_style != null)
                {
                    _style.Changed += Style_Changed;
                }
            }
        }

        void Style_Changed(object sender, EventArgs e)
        {
            // Any style change repaints the whole chart and tells the owning time series.
            this.InvalidateAll();
			TimeSeries?.OnStyleChanged();
        }

        public bool Visible
        {
            // A series with no time series is never visible.
            get { return _visible && TimeSeries != null && TimeSeries.Visible; }
            protected set
            {
                if (_visible == value)
                    return;

                _visible = value;
                InvalidateAll();
            }
        }

        public int Offset
        {
            get { return _offset; }
            set
            {
                if (_offset == value)
                    return;

                _offset = value;
                if (AssignedArea != null)
                {
                    // Resets the current profile's _MaxOffset to -1 before repainting.
                    AssignedArea.Chart.CurrentProfile._MaxOffset = -1;
                }
                InvalidateAll();
            }
        }

        internal int SummaryOffset
        {
            get
            {
                // Adds the offsets along the chain of indicator sources: an indicator with offset
                // 2 on a source with offset 3 gets 5.
                var res = Offset;

                var ind = TimeSeries as TimeSeries.Indicators.Indicator;
                if (ind?.SourceSeriesRef != null)
                    res += ind.SourceSeriesRef.DataSeries.SummaryOffset;

                return res;
            }
        }

		/// <summary>
		/// Ссылка на привязанную область
		/// </summary>
		public Area AssignedArea { get; internal set; }

        /// <summary>
        /// Starts at -1, set in the constructor.
        /// </summary>
        public int ZOrder { get; set; }

		public TimeSeriesBase TimeSeries { get; private set; }

		/// <summary>
		/// Does nothing until the series is assigned to an area.
		/// </summary>
		protected void InvalidateAll()
        {
            AssignedArea?.Chart.InvalidateAll();
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                // The check for an equal value also ends the cascade below when this series is
                // itself among the subseries.
                if (_selected == value)
                    return;

                _selected = value;

				//update sub series as well
	            if (TimeSeries != null)
		            foreach (var subSeries in this.TimeSeries.SubSeries.Cast<DataSeries>())
			            subSeries.Selected = value;

                AssignedArea?.Chart.InvalidateAll();
            }
        }

        protected Pen CurrentPen
        {
            get
            {
                // When not selected, the pen comes from the style; when selected, it is the shared
                // red pen, one pixel wider than Style.Width.
                if (!Selected)
                    return Style.Pen;

                if (_selectedPen == null)
                    _selectedPen = new Pen(Color.Red);

                _selectedPen.Width = (float)(Style.Width + 1);

                return _selectedPen;
            }
        }

        protected Brush CurrentBrush
        {
            get
            {
                if (!Selected)
                    return Style.Brush;

                // The selected brush is the shared red one, created on first use.
                return _selectedBrush ?? (_selectedBrush = new SolidBrush(Color.Red));
            }
        }

        /// <summary>
        /// Defaults to Right when there is no time series, which makes AxisY resolve to the area's
        /// AxisY2.
        /// </summary>
        public AxisType AxisType => TimeSeries?.AxisType ?? AxisType.Right;

        private LazyValue<string> _cachedTitle;

	    private string InitTitle()
	    {
		    // A time series with one subseries uses its title as is; with several, the series name
		    // is added in front, as in "Upper:Bands".
		    return TimeSeries.SubSeries.Count <= 1
			    ? TimeSeries.Title
			    : Name + ':' + TimeSeries.Title;
	    }

	    private ChartStyle _style;

        internal void AxisTypeChanged()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual DataSeries RecalcClone(BRIRETO.Clients.Charts.TimeSeries.TimeSeriesBase timeSeries)
        {
            // MemberwiseClone copies every field, so the clone shares the Points vector, the
            // offset, the selection state and the SeriesChanged subscribers. The lines below
            // replace the parts that must belong to the clone alone.
            DataSeries clone = (DataSeries)this.MemberwiseClone();
            clone.TimeSeries = timeSeries;
            clone._cachedTitle = new LazyValue<string>(clone.InitTitle);
            clone._colorArr = null;
            if (_style != null)
            {
                // _style is cleared first so the Style setter does not unsubscribe from and
                // dispose the original's style, which the shallow copy still points to.
                clone._style = null;
                clone.Style = _style.Clone();
            }
            return clone;
        }

        /// <summary>
        /// Equal when the reference is the same. Otherwise the two series must share a time series
        /// or its title, have the same non-empty Name, and have time series with the same ID.
        /// </summary>
        public bool Equals(DataSeries other)
        {
            if (other == null) return false;
            if (this != other)
            {
                if (this.TimeSeries == other.TimeSeries || this.TimeSeries.Title == other.TimeSeries.Title)
                {
                    if (!string.IsNullOrEmpty(Name) && Name == other.Name)
                    {
                        return this.TimeSeries.ID == other.TimeSeries.ID;
                    }
                }

                return false;
            }

            return true;
        }
    }
}
