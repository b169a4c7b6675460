/*
 * Draw object set exposing a count that only this class may change.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
    public partial class DrawObjects : IDrawObjects
    {
        public int Count { get; private set; }
    }
}
