/*
 * Holds a Count and an IndicatorBase reference, both readable by anyone but assignable only inside
 * this class.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
    #region  DateTimeSeries
		
	public class DateTimeSeries
	{
		#region Properties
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
