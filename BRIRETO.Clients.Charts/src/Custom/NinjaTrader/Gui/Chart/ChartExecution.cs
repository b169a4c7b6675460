/*
 * Chart object for an execution that adds an identifier and overrides the scale side as a plain
 * settable property.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
    public partial class ChartExecution : ChartObject
    {
        public string Id { get; set; }

        public override ScaleJustification ScaleJustification { get; set; }
    }
}
