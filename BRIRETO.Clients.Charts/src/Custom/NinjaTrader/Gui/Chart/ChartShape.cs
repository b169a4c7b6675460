/*
 * Chart object for a shape that spans a start point and an end point, each given as a time and a Y
 * value. The end is also held as a bar index and as a bars-ago count. It carries a fill opacity, a
 * fill colour and a pen, and the pen has a serializable counterpart.
 */
using System;
using System.Drawing;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Design;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
    public partial class ChartShape : ChartObject
    {
        public int AreaOpacity { get; set; }

        public Color AreaColor { get; set; }

        public string BackColorSerialize { get; set; }

        public int EndBar { get; set; }

        public int EndBarsAgo { get; set; }

        public DateTime EndTime { get; set; }

        public double EndY { get; set; }

        public Pen Pen { get; set; }

        public SerializablePen PenSerializable { get; set; }

        public DateTime StartTime { get; set; }

        public double StartY { get; set; }
    }
}
