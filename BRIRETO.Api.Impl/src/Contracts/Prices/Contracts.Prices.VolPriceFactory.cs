/*
 * Builds VolPrice values. Zero volume forces the price to 0, and a missing timestamp becomes
 * DateTime.MinValue.
 */
using System;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Positions;

namespace BRIRETO.Api.Impl.Contracts.Prices
{
    internal static class VolPriceFactory
    {
        public static VolPrice Create() => new VolPrice(0, 0, DateTime.MinValue);
        public static VolPrice Create(int volume, double price) => Create(volume, price, DateTime.MinValue);

        public static VolPrice Create(int volume, double price, DateTime timestamp)
        {
            return new VolPrice(volume, volume == 0 ? 0 : price, timestamp);
        }
        
        /// <summary>
        /// Net volume is long minus short and the price is the sum of both averages, without the
        /// zero-volume rule. Example: long 5 and short 2 give volume 3.
        /// </summary>
        public static VolPrice Create(PositionMsg msg) => new VolPrice(msg.LongPosition - msg.ShortPosition, msg.AvgPriceLong + msg.AvgPriceShort, msg.Timestamp); 
    }
}
