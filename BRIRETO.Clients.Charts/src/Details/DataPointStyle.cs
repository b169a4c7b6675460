using System.Drawing;

namespace BRIRETO.Clients.Charts.Details
{
    /// <summary>
    /// Drawing style of one point (bar) of a series: its own color and width (Empty and 0 mean the
    /// series' style) and the color a coloring indicator paints the bar with.
    /// </summary>
    public class DataPointStyle
    {
        /// <summary>A style not bound to a point, for series that hold no points of their own.</summary>
        public static readonly DataPointStyle Stub = new DataPointStyle();

        public Color Color = Color.Empty;

        public int Width;

        public ExternalColoring ExternalColor;
    }

    /// <summary>
    /// The color a coloring indicator gives a bar; IncludeBody paints a candle's body too, PaintBar
    /// paints the bar of the master series as well as the source's.
    /// </summary>
    public struct ExternalColoring
    {
        public readonly Color Color;
        public readonly bool IncludeBody;
        public readonly bool PaintBar;

        public ExternalColoring(Color color, bool includeBody)
            : this(color, includeBody, false)
        {
        }

        public ExternalColoring(Color color, bool includeBody, bool paintBar)
        {
            Color = color;
            IncludeBody = includeBody;
            PaintBar = paintBar;
        }

        public static implicit operator Color(ExternalColoring coloring)
        {
            return coloring.Color;
        }

        public static implicit operator ExternalColoring(Color color)
        {
            return new ExternalColoring(color, false);
        }

        public override string ToString()
        {
            return Color.ToString();
        }
    }
}
