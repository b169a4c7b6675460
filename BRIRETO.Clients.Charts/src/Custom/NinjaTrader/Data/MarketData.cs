/*
 * Defines market data and market depth holders, each exposing an Instrument, plus a dictionary
 * type for each that keys entries by that Instrument.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
    #region  MarketData
		
	public class MarketData
	{
		#region Constructors
		/// <summary>
		/// The parameterless constructor leaves Instrument null; only code inside the class can
		/// assign it.
		/// </summary>
		public MarketData()
		{
		}

        #endregion

        #region Properties

        public BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi.Instrument Instrument
		{
			get; private set;
		}
		#endregion
	}
	#endregion

	#region  MarketDataDictionary
		
	public class MarketDataDictionary : NTDictionaryT<BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi.Instrument, MarketData>
	{
		#region MarketDataDictionary
        /// <summary>
        /// Returns the value's Instrument as its key, so a MarketData whose Instrument is still
        /// null yields a null key.
        /// </summary>
        internal override object GetKeyFromValue(MarketData value)
        {
            return value.Instrument;
        }
        #endregion
    }
	#endregion
	#region  MarketDepth
		
	public class MarketDepth
	{
		#region Constructors
		public MarketDepth()
		{
		}

        #endregion

        #region Properties

        public BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi.Instrument Instrument
		{
			get; private set;
		}
		#endregion
	}
	#endregion

	#region  MarketDepthDictionary
		
	public class MarketDepthDictionary : NTDictionaryT<BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi.Instrument, MarketDepth>
	{
		#region MarketDepthDictionary
        /// <summary>
        /// Same keying rule as MarketDataDictionary, applied to MarketDepth values.
        /// </summary>
        internal override object GetKeyFromValue(MarketDepth value)
        {
            return value.Instrument;
        }
        #endregion
    }
	#endregion
}
