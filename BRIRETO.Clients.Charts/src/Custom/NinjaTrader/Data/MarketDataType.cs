/*
 * Kinds of market data updates, with explicit values 0–8 matching declaration order. Unknown is 8,
 * directly after Opening, unlike the enums here that pin Unknown at 99.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

public enum MarketDataType
{
	/// <summary>
	/// Ask specifies the price at which a trader is willing to sell.
	///
	/// ASK
	/// </summary>
	Ask = 0,

	/// <summary>
	/// Bid specifies the price at which a trader is willing to purchase.
	///
	/// BID
	/// </summary>
	Bid = 1,

	/// <summary>
	/// Last specifies the price of the last trade.
	///
	/// TRADE
	/// </summary>
	Last = 2,

	/// <summary>
	/// Daily high specifies the most recent highest price of trades on the session day.
	///
	/// PRELIMINARY
	///
	/// DAILY_HIGH
	/// </summary>
	DailyHigh = 3,

	/// <summary>
	/// Daily low specifies the most recent lowest price of trades on the session day.
	///
	/// PRELIMINARY
	///
	/// DAILY_LOW
	/// </summary>
	DailyLow = 4,

	/// <summary>
	/// Daily volume specifies the total quantity traded on the session day.
	///
	/// DAILY_VOLUME
	/// </summary>
	DailyVolume = 5,

	/// <summary>
	/// LastClose
	///
	/// A "Last Close" record indicates that this is the lastDone price for the last session when the
	/// market was closed.
	///
	/// LCLOSE
	/// </summary>
	LastClose = 6,

	/// <summary>
	/// Opening specifies the price of the first trade on the session day.
	///
	/// PRELIMINARY
	///
	/// OPEN
	/// </summary>
	Opening = 7,

	/// <summary>
	/// A member inserted just above this one without a value would also become 8 and share
	/// Unknown's number, since C# allows duplicate enum values.
	/// </summary>
	Unknown = 8
}
