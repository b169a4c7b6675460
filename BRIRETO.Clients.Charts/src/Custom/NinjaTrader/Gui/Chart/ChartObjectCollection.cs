/*
 * Typed collection of chart objects whose indexer reads through the base indexer but writes
 * directly into List.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Gui.Chart
{
    public class ChartObjectCollection : NTCollectionT<ChartObject>
    {
        public new ChartObject this[int index]
        {
            get { return base[index]; }
            set { List[index] = value; }
        }
    }
}
