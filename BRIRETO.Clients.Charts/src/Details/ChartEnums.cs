/*
 * The small enumerations and delegates of the chart engine: how a series is drawn, which Y axis
 * it uses (Left is the primary axis, drawn on the right of the plot; Right the secondary one), how
 * points are marked, the corner layout of a drawing object, how far a line reaches, the label modes
 * of the Y axes and the number alignment of the volume histogram.
 */
using BRIRETO.Clients.Charts.TimeSeries;

namespace BRIRETO.Clients.Charts.Details
{
    public enum SeriesChartType
    {
        None,
        Line,
        Spline,
        StepLine,
        Point,
        Column,
        Area,
        SplineArea,
        Range,
        Stock,
        OHLC,
        HLC,
        HL,
        CandleStick,
        Stripe
    }

    public enum AxisType
    {
        Left,
        Right
    }

    public enum MarkerStyle
    {
        None,
        Default,
        Square,
        Circle,
        Cross,
        Diamond,
        Triangle,
        Star4,
        Star5,
        Star6,
        Star10
    }

    public enum CornerType
    {
        None,
        Point,
        Line,
        Rectangle
    }

    public enum LineMode
    {
        Finite,
        Ray,
        Infinite,
        Segment
    }

    public enum ContextAxisY
    {
        None,
        Values,
        PnL,
        All
    }

    public enum HistogramNumberAlignment
    {
        Nearest,
        Opposite,
        Center
    }

    public enum CalloutStyle
    {
        Rectangle,
        RoundedRectangle,
        Ellipse,
        SimpleLine,
        BorderLine,
        Cloud,
        Perspective
    }

    public enum ArrowStyle
    {
        Simple,
        Tailed,
        DoubleArrow
    }

    public delegate string FormatDelegate(double value);

    public delegate void TimeSeriesEvent(TimeSeriesBase timeSeries);
}
