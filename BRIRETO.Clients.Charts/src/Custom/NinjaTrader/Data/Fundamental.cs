/*
 * Pairs a connection with an instrument for fundamental data, and defines a dictionary of such
 * objects keyed by their instrument.
 */
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
    #region FundamentalData

    public class FundamentalData
    {
        private readonly Connection connection;
        private readonly Instrument instrument;

        /// <summary>
        /// Internal, so instances come only from code in this assembly; both references stay fixed
        /// once set.
        /// </summary>
        internal FundamentalData(Connection connection, Instrument instrument)
        {
            this.connection = connection;
            this.instrument = instrument;
        }

        public object AdapterLink { get; set; }
		
		public Connection Connection => connection;
		
		public Instrument Instrument => instrument;

        /// <summary>
        /// Hardcoded false, so callers always see this object as not running.
        /// </summary>
        public bool Running => false;

        #region Events

        public event FundamentalDataItemEventHandler FundamentalDataItem;

        #endregion
    }

    #endregion

    #region FundamentalDataDictionary

    public class FundamentalDataDictionary : NTDictionaryT<Instrument, FundamentalData>
    {
        /// <summary>
        /// Returns each value's Instrument, so entries are keyed by the instrument they describe.
        /// </summary>
        internal override object GetKeyFromValue(FundamentalData value)
        {
            return value.Instrument;
        }
    }

    #endregion
}
