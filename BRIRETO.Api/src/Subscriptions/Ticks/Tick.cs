/*
 * Immutable price tick holding a timestamp, last, bid and ask prices as floats and an unsigned
 * volume; every value is stored as given, with no conversion or checks.
 */
using System;

namespace BRIRETO.Api.Subscriptions.Ticks
{
    public sealed class Tick
    {
        public Tick(DateTime timestampUtc, float price, float bidPrice, float askPrice, uint volume)
        {
            Timestamp = timestampUtc;
            Price = price;
            BidPrice = bidPrice;
            AskPrice = askPrice;
            Volume = volume;
        }

        public DateTime Timestamp { get; }
        public float Price { get; }
        public float BidPrice { get; }
        public float AskPrice { get; }
        public uint Volume { get; }
    }
}
