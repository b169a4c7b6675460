/*
 * A span between two DateTimes with set-like tests and operations. In treats the span as
 * half-open, Start inclusive and End exclusive, while EndIn includes End. Intersects needs real
 * overlap, while IntersectsOrAdjacent also accepts ranges that only touch. Intersect and Combine
 * rebuild ranges from raw ticks. An empty intersection shows up as a range with Valid false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Domain.Common.Structures
{
	public struct Range : IComparable<Range>
	{
		public readonly DateTime Start;
		public readonly DateTime End;

		public static Range Max => new Range(DateTime.MinValue, DateTime.MaxValue);

		/// <summary>
		/// Recomputed from the current UTC time on every access.
		/// </summary>
		public static Range Ages => new Range(DateTime.UtcNow.AddYears(-100).Date, DateTime.UtcNow.AddYears(100).Date);

		public Range(DateTime start, DateTime end)
		{
			Start = start;
			End = end;
		}

		public Range(Range source)
		{
			Start = source.Start;
			End = source.End;
		}

		/// <summary>
		/// Walks calendar dates from End down to Start, both included.
		/// </summary>
		public IEnumerable<DateTime> BackDays { get { for (var day = End.Date; day >= Start.Date; day -= TimeSpan.FromDays(1)) yield return day; } }
		public IEnumerable<DateTime> Days { get { for (var day = Start.Date; day <= End.Date; day += TimeSpan.FromDays(1)) yield return day; } }
		/// <summary>
		/// Counts Saturdays and Sundays: a Friday-to-Monday range gives 2.
		/// </summary>
		public int Holidays => Days.Count(day => day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday);

		/// <summary>
		/// Builds dates from raw ticks, so they carry DateTimeKind.Unspecified.
		/// </summary>
		public Range(long start, long end)
		{
			Start = new DateTime(start);
			End = new DateTime(end);
		}

		/// <summary>
		/// A negative interval is swapped so Start stays before End: start 10:00 with -2h gives
		/// 08:00 to 10:00.
		/// </summary>
		public Range(DateTime start, TimeSpan interval)
		{
			if (interval.Ticks >= 0)
			{
				Start = start;
				End = start + interval;
			}
			else
			{
				End = start;
				Start = start + interval;
			}
		}

		public bool Valid => End >= Start;

		public bool In(DateTime moment) => (Start <= moment) && (moment < End);

		public bool EndIn(DateTime moment) => (Start <= moment) && (moment <= End);

		/// <summary>
		/// This range's Start must lie in the half-open other range and its End in the closed one.
		/// </summary>
		public bool In(Range range) => range.In(Start) && range.EndIn(End);

		/// <summary>
		/// [1,3) and [3,5) do not intersect, but IntersectsOrAdjacent and Adjacent both report
		/// true.
		/// </summary>
		public bool Intersects(Range range) => (range.Start < End) && (Start < range.End);

		public bool IntersectsOrAdjacent(Range range) => (range.Start <= End) && (Start <= range.End);

		public bool Adjacent(Range range) => (Start == range.End) || (End == range.Start);

		/// <summary>
		/// Disjoint ranges give Start after End, which Valid reports as false.
		/// </summary>
		public Range Intersect(Range range) => new Range(Math.Max(Start.Ticks, range.Start.Ticks), Math.Min(End.Ticks, range.End.Ticks));

		public Range Combine(Range range) => new Range(Math.Min(Start.Ticks, range.Start.Ticks), Math.Max(End.Ticks, range.End.Ticks));

		/// <summary>
		/// Orders by Start only, so ranges with the same Start compare equal.
		/// </summary>
		public int CompareTo(Range other) => Start.CompareTo(other.Start);

		public override string ToString() => $"{Start:R}-{End:R}";
	}
}
