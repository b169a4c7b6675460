/*
 * Small DateTime helpers: the machine's local UTC offset for a given moment, relabelling a value
 * as UTC, and choosing the later or earlier of two values.
 */
using System;

namespace BRIRETO.Timing
{
    public static class DateTimeExtensions
    {
        public static TimeSpan GetUtcOffset(this DateTime datetime)
        {
            return TimeZone.CurrentTimeZone.GetUtcOffset(datetime);
        }

        public static DateTime ToUtcKind(this DateTime dateTime)
        {
            // Only the Kind flag changes and the ticks stay the same, so a local 09:00 becomes
            // 09:00 UTC rather than being converted.
            return DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
        }

        public static DateTime Max(this DateTime dateTime, DateTime other)
        {
            // When both values are equal, the second argument is returned.
            return dateTime > other ? dateTime : other;
        }

        public static DateTime Min(this DateTime dateTime, DateTime other)
        {
            return dateTime < other ? dateTime : other;
        }
    }
}
