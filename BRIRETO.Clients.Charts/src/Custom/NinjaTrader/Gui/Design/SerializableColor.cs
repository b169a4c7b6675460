/*
 * Plain property holders for colour, font and pen settings. The colour type is empty, and the pen
 * keeps its colour as a string alongside its dash style and width.
 */
using System.Drawing;
using System.Xml.Serialization;
using StoredColor = BRIRETO.Clients.Charts.Custom.Colors.StoredColor;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Design
{
    public class SerializableColor
    {
    }

    public class SerializableFont
    {
        public string FontFamily { get; set; }
        public float Size { get; set; }
        public FontStyle Style { get; set; }
    }

    public class SerializablePen
    {
        public string Color { get; set; }
        public System.Drawing.Drawing2D.DashStyle DashStyle { get; set; }
        public float Width { get; set; }
    }

}
