namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
	/// <summary>
	/// Specifies the price based period type when working with DataSeries objects
	/// </summary>
	public enum PeriodType
	{
		/// <summary>
		/// Built based upon a specific number of ticks that have occurred in the market.
		/// </summary>
		Tick,
		/// <summary>
		/// Built based upon a specific number of shares that have been traded in the market..
		/// </summary>
		Volume,
		/// <summary>
		/// Built based upon a specific amount of market range movement occurring.
		/// </summary>
		Range,
		/// <summary>
		/// Built based upon a given number of seconds of elapsed market time.
		/// </summary>
		Second,
		/// <summary>
		/// Built based upon a given number of minutes of elapsed market time.
		/// </summary>
		Minute,
		Day,
		Week,
		Month,
		Year,
		HeikenAshi,
		Kagi,
		Renko,
		PointAndFigure,
		LineBreak,
		Final0,
		Final1,
		Final2,
		Final3,
		Final4,
		Custom0,
		Custom1,
		Custom2,
		Custom3,
		Custom4,
		Custom5,
		Custom6,
		Custom7,
		Custom8,
		Custom9,
		
	}
	
	public enum PivotRange{Daily, Weekly, Monthly}
	
	/// <summary>
	/// Specifies how a point &amp; figure bar increments price reversals it creates.
	/// </summary>
	public enum PointAndFigurePriceType{Close,HighsAndLows}
	
	/// <summary>
	/// Specifies the calculation type to use when creating reversal points.
	/// </summary>
	public enum ReversalType{Percent,Tick}
	
	/// <summary>
	/// Specifies text position.
	/// </summary>
	public enum TextPosition{TopLeft,TopRight,Center,BottomLeft,BottomRight}
	
	/// <summary>
	/// Defines tick data based on the last traded price in the market.
	/// </summary>
	public enum PriceType{Close,High,Low,Median,Open,Typical,Weighted}
}

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
	/// <summary>The kinds of fundamental data a FundamentalDataEventArgs carries.</summary>
	public enum FundamentalDataType { AverageDailyVolume, Beta, CalendarYearHigh, CalendarYearHighDate, CalendarYearLow, CalendarYearLowDate, CurrentRatio, DividendAmount, DividendPayDate, DividendYield, EarningsPerShare, FiveYearsGrowthPercentage, High52Weeks, High52WeeksDate, HistoricalVolatility, InsiderOwned, Low52Weeks, Low52WeeksDate, MarketCap, NextYearsEarningsPerShare, PercentHeldByInstitutions, PriceEarningsRatio, RevenuePerShare, SharesOutstanding, ShortInterest, ShortInterestRatio, VWAP }

	public partial class Bar
	{
		public bool FirstBarOfSession { get; internal set; }
	}
}
