/*
 * Plain settable bag of bar-period settings: base and primary period types, market data type,
 * point-and-figure and reversal options, and two integer values.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
    #region  Period
		
	public class Period
	{
		#region Properties
		public PeriodType BasePeriodType
		{
			get; set;
		}

		public int BasePeriodValue
		{
			get; set;
		}

		public PeriodType Id
		{
			get; set;
		}

		public MarketDataType MarketDataType
		{
			get; set;
		}

		public PointAndFigurePriceType PointAndFigurePriceType
		{
			get; set;
		}

		public ReversalType ReversalType
		{
			get; set;
		}

		public int Value
		{
			get; set;
		}

		public int Value2
		{
			get; set;
		}
		#endregion
	}
	#endregion
}
