/*
 * Implements IDataSeries with a Bars reference and a Count, both readable publicly and assignable
 * only within the class.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.MarketAnalyzer;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Strategy;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
    #region  PriceSeries
    
	public class PriceSeries : IDataSeries
	{
		#region Properties
		/// <summary>
		/// With no constructor declared, Bars starts null and Count 0.
		/// </summary>
		public Bars Bars
		{
			get; private set;
		}

		public int Count
		{
			get; private set;
		}
		#endregion
	}
	#endregion
}
