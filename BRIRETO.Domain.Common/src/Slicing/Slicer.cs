/*
 * Base for slicers that split time into consecutive chunks, each tied to one contract month, where
 * each chunk's stop time is the next one's start. Create picks the concrete slicer from the rule
 * type. Subclasses fill Chunks in time order, which GetIndex needs for its binary search and
 * HistoricalChunks needs to stop early. The boundary helpers clamp date arithmetic at the DateTime
 * limits instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Common.Contracts;
using BRIRETO.Domain.Common.Splicing;
using BRIRETO.Domain.Common.Structures;

namespace BRIRETO.Domain.Common.Slicing
{
    public abstract class Slicer
    {
        public abstract void Update(IReadOnlyList<IContractMonth> productCalendar);

        public Chunk[] Chunks { get; protected set; }

        public IEnumerable<Chunk> HistoricalChunks
        {
            get
            {
                // Yields the chunks that have started by now, and returns the chunk still running
                // with its stop set to DateTime.MaxValue. The loop ends at the first chunk that
                // starts in the future.
                var now = DateTime.UtcNow;
                foreach (var chunk in Chunks)
                {
                    if (chunk.StartDate > now)
                        break;
                    yield return chunk.StopDate < now
                        ? chunk
                        : new Chunk(chunk.StartDate, DateTime.MaxValue, chunk.ContractMonth);
                }
            }
        }

        protected IEnumerable<IContractMonth> OrderProductCalendar(IEnumerable<IContractMonth> productCalendar)
        {
            return productCalendar.OrderBy(cm => cm.ExpirationDate);
        }

        public static Slicer Create(IReadOnlyList<IContractMonth> productCalendar, TimeSpan borderTime,
            SplicingRule rule)
        {
            switch (rule.SplicingRuleType)
            {
                case SplicingRuleType.SpotMonth:
                    return new TimeSlicer(productCalendar, borderTime, rule as SpotMonthSplicingRule);
                case SplicingRuleType.Schedule:
                    return new ScheduleSlicer(productCalendar, borderTime, rule as ScheduleSplicingRule);
                default:
                    // Unknown rule types give null. A rule whose class disagrees with its
                    // SplicingRuleType also reaches the constructor as null through the as cast.
                    return null;
            }
        }

        public int GetIndex(DateTime date)
        {
            // The key chunk compares only by stop date, so with distinct stops the result is the
            // first chunk whose stop is at or after the date. With stops 10 and 20, dates 15 and
            // 20 both give 1, and 25 gives Chunks.Length.
            var index = Array.BinarySearch(Chunks, new Chunk(date));
            if (index < 0)
                index = ~index;
            return index;
        }

        protected DateTime AddWithBoundaries(DateTime dateTime, TimeSpan value)
        {
            if (value < TimeSpan.Zero)
                return SubtractWithBoundaries(dateTime, -value);

            var maxValue = DateTime.MaxValue;
            // Subtracts from MaxValue rather than adding to dateTime so the check itself cannot
            // overflow.
            if (maxValue.Ticks - value.Ticks < dateTime.Ticks)
                return DateTime.MaxValue;
            return dateTime.Add(value);
        }

        protected DateTime SubtractWithBoundaries(DateTime dateTime, TimeSpan value)
        {
            if (value < TimeSpan.Zero)
                return AddWithBoundaries(dateTime, -value);

            if (dateTime.Ticks < value.Ticks)
                return DateTime.MinValue;
            return dateTime.Subtract(value);
        }

        public struct Chunk : IComparable<Chunk>
        {
            public Chunk(DateTime startDate, DateTime stopDate, IContractMonth contractMonth) : this()
            {
                ContractMonth = contractMonth;
                Range = new Range(startDate, stopDate);
            }

            /// <summary>
            /// Search key for GetIndex; only the stop date matters, and ContractMonth stays null.
            /// </summary>
            internal Chunk(DateTime stopDate) : this()
            {
                Range = new Range(DateTime.MinValue, stopDate);
            }

            public IContractMonth ContractMonth { get; }

            public Range Range { get; }

            public DateTime StartDate => Range.Start;

            public DateTime StopDate => Range.End;

            public int CompareTo(Chunk other)
            {
                return StopDate.CompareTo(other.StopDate);
            }
        }
    }
}
