/*
 * Plain data classes with only auto-properties, nesting a quote as an id, a timestamp, a contract
 * id and an Entries object that holds one property per quote field. Nothing here validates or
 * computes.
 */
using System;

namespace LantaNo.Vendors.Tradovate.Quotes
{
    public class QuoteJson
    {
        public int id { get; set; }
        public DateTime timestamp { get; set; }
        public int contractId { get; set; }
        public Entries entries { get; set; }
    }

    /// <summary>
    /// Any entry that is never assigned stays null, so readers must check each property before use.
    /// </summary>
    public class Entries
    {
        public Bid Bid { get; set; }
        public Offer Offer { get; set; }
        public Trade Trade { get; set; }
        public OpeningPrice OpeningPrice { get; set; }
        public SettlementPrice SettlementPrice { get; set; }
        public TotalTradeVolume TotalTradeVolume { get; set; }
        public OpenInterest OpenInterest { get; set; }
        public HighPrice HighPrice { get; set; }
        public LowPrice LowPrice { get; set; }
    }

    public class Bid
    {
        public double price { get; set; }
        public int size { get; set; }
    }

    public class HighPrice
    {
        public double price { get; set; }
    }

    public class LowPrice
    {
        public double price { get; set; }
    }
}
