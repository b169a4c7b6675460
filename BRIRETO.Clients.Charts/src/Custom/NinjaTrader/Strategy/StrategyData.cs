using System;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Strategy
{
    public class StrategyData
    {
        #region Properties

        /// <summary>
        ///     Gets or sets the actual object that uses the strategy.
        /// </summary>
        public StrategyBase Strategy { get; set; }

        /// <summary>
        ///     Gets or sets the template name associated with the strategy.
        /// </summary>
        public String Template { get; set; }

        #endregion Properties
    }
}
