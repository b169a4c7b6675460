/*
 * Chart object for a marker that carries its drawing colour plus a separate string-valued colour
 * property.
 */
using System.Drawing;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
    public partial class ChartMarker : ChartObject
    {
        public Color Color { get; set; }
        public string ColorSerialize { get; set; }
    }
}
