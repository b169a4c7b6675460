/*
 * Holds the data passed to handlers for bar reloads, bar updates, fundamental data, market data
 * and market depth, plus a FloatSeries holding only a count and an indicator. Each args class
 * takes all of its values in the constructor, and most of its properties are get-only. The three
 * NTEventArgs subclasses also pass their source object, error code and native error to the base
 * constructor and override ClassId with their own member. A few properties (LongValue, Time,
 * Operation) have public setters, so a handler can change them after construction.
 */
using System;
using System.Linq.Expressions;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.MarketAnalyzer;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;
using BRIRETO.Clients.Charts.Utils;
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
    #region BarsReloadEventArgs

    public class BarsReloadEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor is internal, so only code in this assembly can create these args.
        /// </summary>
        internal BarsReloadEventArgs(Instrument instrument, PeriodType buildFromPeriodType)
        {
            Instrument = instrument;
            BuildFromPeriodType = buildFromPeriodType;
        }

        public Instrument Instrument { get; }

        public PeriodType BuildFromPeriodType { get; }
    }

    #endregion

    #region BarUpdateEventArgs

    public class BarUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// First and Last are stored as given, with no check on their order or against the number
        /// of bars.
        /// </summary>
        public BarUpdateEventArgs(ErrorCode errorCode, string nativeError, Operation operation, Bars bars, int first, int last)
        {
            Error = errorCode;
            NativeError = nativeError;
            Operation = operation;
            Bars = bars;
            First = first;
            Last = last;
        }

        public ErrorCode Error { get; }

        public int First { get; }

        public int Last { get; }

        public string NativeError { get; }

        public Bars Bars { get; }

        public Operation Operation { get; }
    }

    #endregion

    #region FundamentalDataEventArgs

    /// <summary>
    /// Each of the three constructors fills exactly one of DateTimeValue, DoubleValue or LongValue
    /// and leaves the other two at their defaults, so a reader has to use FundamentalDataType to
    /// know which one holds data.
    /// </summary>
    public class FundamentalDataEventArgs : NTEventArgs
    {
        public FundamentalDataEventArgs(FundamentalData fundamentalData, ErrorCode errorCode, string nativeError, FundamentalDataType fundamentalDataType, DateTime dateTimeValue) : base(fundamentalData, errorCode, nativeError)
        {
            FundamentalData = fundamentalData;
            FundamentalDataType = fundamentalDataType;
            DateTimeValue = dateTimeValue;
        }

        public FundamentalDataEventArgs(FundamentalData fundamentalData, ErrorCode errorCode, string nativeError, FundamentalDataType fundamentalDataType, double doubleValue) : base(fundamentalData, errorCode, nativeError)
        {
            FundamentalData = fundamentalData;
            FundamentalDataType = fundamentalDataType;
            DoubleValue = doubleValue;
        }

        public FundamentalDataEventArgs(FundamentalData fundamentalData, ErrorCode errorCode, string nativeError, FundamentalDataType fundamentalDataType, long longValue) : base(fundamentalData, errorCode, nativeError)
        {
            FundamentalData = fundamentalData;
            FundamentalDataType = fundamentalDataType;
            LongValue = longValue;
        }

        public override ClassId ClassId => ClassId.FundamentalDataEventArgs;

        public DateTime DateTimeValue { get; }

        public double DoubleValue { get; }

        public FundamentalData FundamentalData { get; }

        public FundamentalDataType FundamentalDataType { get; }

        /// <summary>
        /// Unlike the other two values, LongValue has a public setter and can be replaced after
        /// construction.
        /// </summary>
        public long LongValue { get; set; }
    }

    #endregion

    #region MarketDataEventArgs

    public class MarketDataEventArgs : NTEventArgs
    {
        /// <summary>
        /// marketData goes to the base constructor and is also kept in MarketData; price, volume
        /// and time are stored without checks.
        /// </summary>
        public MarketDataEventArgs(MarketData marketData, ErrorCode errorCode, string nativeError, MarketDataType marketDataType, double price, long volume, DateTime time) : base(marketData, errorCode, nativeError)
        {
            MarketData = marketData;
            MarketDataType = marketDataType;
            Price = price;
            Volume = volume;
            Time = time;
        }

        public override ClassId ClassId => ClassId.MarketDataEventArgs;

        public MarketData MarketData { get; }

        public MarketDataType MarketDataType { get; }

        public double Price { get; }

        public DateTime Time { get; set; }

        public long Volume { get; }
    }

    #endregion

    #region MarketDepthEventArgs

    public class MarketDepthEventArgs : NTEventArgs
    {
        #region  MarketDepthEventArgs

        /// <summary>
        /// Position, market maker, operation and the price data are copied as given; nothing ties
        /// Position to the depth's size.
        /// </summary>
        public MarketDepthEventArgs(MarketDepth marketDepth, ErrorCode errorCode, string nativeError, int position, string marketMaker, Operation operation, MarketDataType marketDataType, double price, long volume, DateTime time) : base(marketDepth, errorCode, nativeError)
        {
            MarketDepth = marketDepth;
            Position = position;
            MarketMaker = marketMaker;
            Operation = operation;
            MarketDataType = marketDataType;
            Price = price;
            Volume = volume;
            Time = time;
        }

        #endregion

        public override ClassId ClassId => ClassId.MarketDepthEventArgs;

        public MarketDataType MarketDataType { get; }

        public MarketDepth MarketDepth { get; }

        public string MarketMaker { get; }

        /// <summary>
        /// Operation and Time can be changed after construction, while the other values are fixed.
        /// </summary>
        public Operation Operation { get; set; }

        public int Position { get; }

        public double Price { get; }

        public DateTime Time { get; set; }

        public long Volume { get; }
    }

    #endregion

    #region  FloatSeries
		
	/// <summary>
	/// FloatSeries has the same shape as BoolSeries: Count and Indicator can be set only from
	/// inside the class.
	/// </summary>
	public class FloatSeries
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
