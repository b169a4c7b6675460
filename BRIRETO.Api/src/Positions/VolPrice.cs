/*
 * Immutable volume, price and timestamp triple. No value is validated, so a zero or negative
 * volume is stored as given.
 */
using System;

namespace BRIRETO.Api.Positions
{
    public class VolPrice
    {
        public VolPrice(int volume, double price, DateTime timestamp)
        {
            Volume = volume;
            Price = price;
            Timestamp = timestamp;
        }

        public int Volume { get; }
        public double Price { get; }
        public DateTime Timestamp { get; }
    }
}
