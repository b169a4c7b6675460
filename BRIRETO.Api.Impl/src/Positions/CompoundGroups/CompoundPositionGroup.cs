/*
 * Models a compound position group and its legs. Each leg is a Position with a leg number and a
 * ratio. Set turns raw totals from a message into the leg's Prev, Net, Long and Short volume-price
 * values, keeping each value's existing timestamp. After construction a group changes only through
 * its CloseTimestamp and its Broken flag.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Api.Impl.Positions.CompoundGroups
{
    internal class CompoundLegPosition : Position
    {
        internal CompoundLegPosition(Account account, Contracts.Contract contract, Func<Options.OptionsPLCalculationMode> getPLMode, int legNo, int ratio, DateTime date,
            int netPosition, int prevPosition, int longPosition, int shortPosition, double avgPricePrev, double avgPriceLong, double avgPriceShort) : base(account, contract, false, getPLMode)
        {
            LegNo = legNo;
            Ratio = ratio;
            Date = date;
            // Runs the same conversion that later updates use, so a new leg and an updated leg
            // hold the same values for the same message.
            Set(netPosition, prevPosition, longPosition, shortPosition, avgPricePrev, avgPriceLong, avgPriceShort);
        }

        public int LegNo { get; }
        public int Ratio { get; }

        internal void Set(int netPosition, int prevPosition, int longPosition, int shortPosition, double avgPricePrev, double avgPriceLong, double avgPriceShort)
        {
            // Must stay first, because Long and Short below read the Prev assigned here.
            Prev = Contracts.Prices.VolPriceFactory.Create(prevPosition, avgPricePrev, Prev.Timestamp);

            // The net price comes from the long side only when the net is positive. A flat or
            // short net uses the short average price.
            var avgPriceNet = (netPosition > 0 ? avgPriceLong : avgPriceShort);
            Net = Contracts.Prices.VolPriceFactory.Create(netPosition, avgPriceNet, Net.Timestamp);

            // Long leaves out a positive previous position and Short leaves out a negative one.
            // For example, longPosition 10 with prevPosition 4 gives Long 6. shortPosition 5 with
            // prevPosition -3 gives Short 2.
            Long = Contracts.Prices.VolPriceFactory.Create(longPosition - (Prev.Volume > 0 ? Prev.Volume : 0), avgPriceLong, Long.Timestamp);
            Short = Contracts.Prices.VolPriceFactory.Create(shortPosition + (Prev.Volume < 0 ? Prev.Volume : 0), avgPriceShort, Short.Timestamp);
        }
    }

    internal class CompoundPositionGroup
    {
        internal CompoundPositionGroup(int id, string name, Account account, IReadOnlyList<CompoundLegPosition> positions, CompoundType type, DateTime timestamp, DateTime closeTimestamp)
        {
            ID = id;
            Name = name;
            Account = account;
            Positions = positions;
            Type = type;
            Timestamp = timestamp;
            CloseTimestamp = closeTimestamp;
        }


        public int ID { get; }
        public Account Account { get; }
        public IReadOnlyList<CompoundLegPosition> Positions { get; }
        public string Name { get; }
        public CompoundType Type { get; }
        public DateTime Timestamp { get;}
        /// <summary>
        /// Overwritten by every update message for the group.
        /// </summary>
        public DateTime CloseTimestamp { get; set; }

        /// <summary>
        /// Set during an update once any leg's net volume is zero, and never cleared.
        /// </summary>
        public bool Broken { get; set; }
    }
}
