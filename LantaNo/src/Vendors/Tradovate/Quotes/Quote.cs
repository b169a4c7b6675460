/*
 * Plain holders for quote parts with public settable properties and no logic or validation, so any
 * value, including zero or negative, is stored as given.
 */
namespace LantaNo.Vendors.Tradovate.Quotes
{
    public class TotalTradeVolume
    {
        public int size { get; set; }
    }

    public class OpenInterest
    {
        public int size { get; set; }
    }

    public class SettlementPrice
    {
        public double price { get; set; }
    }

    public class OpeningPrice
    {
        public double price { get; set; }
    }

    public class Trade
    {
        public double price { get; set; }
        public int size { get; set; }
    }

    /// <summary>
    /// Same shape as Trade: a double price with an int size.
    /// </summary>
    public class Offer
    {
        public double price { get; set; }
        public int size { get; set; }
    }
}
