/*
 * Exposes a Count and an IndicatorBase reference, each publicly readable but settable only from
 * inside the class.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.MarketAnalyzer;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
    #region  IntSeries
		
	public class IntSeries
	{
		#region Properties
		/// <summary>
		/// No constructor is declared, so Count starts at 0 and Indicator at null until the class
		/// sets them.
		/// </summary>
		public int Count
		{
			get; private set;
		}

		public BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator.IndicatorBase Indicator
		{
			get; private set;
		}
		#endregion
	}
	#endregion
}
