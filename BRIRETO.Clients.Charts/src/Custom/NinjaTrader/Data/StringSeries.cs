/*
 * A disposable series that exposes a count and an indicator reference, both read-only to callers.
 */
using System;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.MarketAnalyzer;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
        public class StringSeries : IDisposable
        {
                #region Properties
                /// <summary>
                /// Only code inside this class can assign Count or Indicator.
                /// </summary>
                public int Count
                {
                        get;
                        private set;
                }

                public IndicatorBase Indicator
                {
                        get;
                        private set;
                }
                #endregion

                #region Methods
                /// <summary>
                /// The body is empty, so calling Dispose releases nothing and repeated calls have
                /// no effect.
                /// </summary>
                public void Dispose()
                {
                }
                #endregion
        }
}
