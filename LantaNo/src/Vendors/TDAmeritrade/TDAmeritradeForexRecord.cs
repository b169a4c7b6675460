/*
 * Declares an empty options class and a flat quote record for one symbol. The record's properties
 * hold bid, ask, last, size, volume, time, high, low, close and descriptive fields, each exposed
 * as a plain settable property. Numeric properties start at zero and delayed starts at false, so a
 * record that is never filled reads as all zeros. String properties stay null until something
 * assigns them.
 */
namespace LantaNo.Vendors.TDAmeritrade {
    public class SSAmeritradeFutureOptions {




    }
    public class SSAmeritradeForexRecord {
        public string assetType { get; set; }
        public string symbol { get; set; }
        public double bidPriceInDouble { get; set; } = 0.0;
        public double askPriceInDouble { get; set; } = 0.0;
        public double lastPriceInDouble { get; set; } = 0.0;
        public long bidSizeInLong { get; set; } = 0;
        public long askSizeInLong { get; set; } = 0;
        public long totalVolume { get; set; } = 0;
        public long lastSizeInLong { get; set; } = 0;
        /// <summary>
        /// Both time values are stored as raw long numbers; no unit conversion is applied to them
        /// here.
        /// </summary>
        public long quoteTimeInLong { get; set; } = 0;
        public long tradeTimeInLong { get; set; } = 0;
        public double highPriceInDouble { get; set; } = 0.0;
        public double lowPriceInDouble { get; set; } = 0.0;
        public double closePriceInDouble { get; set; } = 0.0;
        public string exchange { get; set; }
        public string description { get; set; }
        public double openPriceInDouble { get; set; } = 0.0;
        public double changeInDouble { get; set; } = 0.0;
        public double percentChange { get; set; } = 0.0;
        public string exchangeName { get; set; }
        public long digits { get; set; } = 0;
        public string securityStatus { get; set; }
        public double tick { get; set; } = 0.0;
        public double tickAmount { get; set; } = 0.0;
        public string product { get; set; }
        public string tradingHours { get; set; }
        /// <summary>
        /// Kept as a string rather than a bool, so whatever text is assigned is stored unchanged.
        /// </summary>
        public string isTradable { get; set; }
        public string marketMaker { get; set; }
        public double WkHigh52InDouble { get; set; } = 0.0;
        public double WkLow52InDouble { get; set; } = 0.0;
        public double mark { get; set; } = 0.0;
        public bool delayed { get; set; } = false;
    }
}
