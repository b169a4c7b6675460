using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.MarketAnalyzer
{
    /// <summary>
    ///     Column indicators are special indicators that need to expose certain additional properties in order for
    ///     them to work with the Market Analyzer. This class serves as a simple guideline for such indicators to
    ///     minimize coding errors.
    /// </summary>
    public class ColumnBase
    {
        #region Properties

        public IDataSeries Input { get; set; }    // Ticker data
        #endregion Properties
    }
}
