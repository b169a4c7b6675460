/*
 * Pairs each tick with a trend classified against the previous tick. TickComparer orders
 * TrendTicks by timestamp alone, which CompareTo uses.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Msgs.Subscriptions;

namespace BRIRETO.Clients.WinForms.Panels
{
    public class TrendTick : IComparable<TrendTick> {

        public enum TrendType {
            /// <summary>
            /// Down->Up, initial Down->Flat->Up
            /// </summary>
            TurnUp,
            /// <summary>
            /// Up->Flat->Up
            /// </summary>
            Up,
            /// <summary>
            /// Up->Down, initial Up->Flat->Down
            /// </summary>
            TurnDown,
            /// <summary>
            /// Down->Flat->Down
            /// </summary>
            Down,
            /// <summary>
            /// Initial state
            /// </summary>
            Flat
        }

        public readonly TickMsg Tick;

        public readonly TrendType Trend;

        /// <summary>
        /// Any rise gives TurnUp and any fall gives TurnDown. An unchanged price turns TurnUp into
        /// Up and TurnDown into Down, and otherwise repeats the previous trend. For example, prices
        /// 10, 11, 11, 10 and 10 give Flat, TurnUp, Up, TurnDown and Down.
        /// </summary>
        public TrendTick(TickMsg tick, TrendTick lastTick) {
            Tick = tick;
            if (lastTick == null)
                Trend = TrendType.Flat;
            else if (tick.Price > lastTick.Tick.Price)
                Trend = TrendType.TurnUp;
            else if (tick.Price < lastTick.Tick.Price)
                Trend = TrendType.TurnDown;
            else if (lastTick.Trend == TrendType.TurnDown)
                Trend = TrendType.Down;
            else if (lastTick.Trend == TrendType.TurnUp)
                Trend = TrendType.Up;
            else
                Trend = lastTick.Trend;
        }

        public override int GetHashCode() {
            // Uses the timestamp's tick count, truncated to int.
            return (int) Tick.TimestampUtc.Ticks;
        }

        public int CompareTo(TrendTick other) {
            return Singleton<TickComparer>.Instance.Compare(Tick, other.Tick);
        }
    }

    public class TickComparer : IComparer<TickMsg> {
        /// <summary>
        /// Compares timestamps only, so ticks with equal times and different prices compare as
        /// equal.
        /// </summary>
        public int Compare(TickMsg x, TickMsg y) {
            return x.TimestampUtc.CompareTo(y.TimestampUtc);
        }
    }
}
