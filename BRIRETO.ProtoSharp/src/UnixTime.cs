/*
 * Converts between DateTime values and signed millisecond counts since 1970-01-01; Test
 * round-trips a sample time through zigzag encoding and decoding.
 */
namespace BRIRETO.ProtoSharp
{
    using System;

    public static class UnixTime
    {
        public static void Test()
        {
            var dateTime = DateTime.Parse("2013-08-14 08:15:33.273");
            var unixTime = From(dateTime);
            // Zigzag encoding interleaves signs, so 0, -1 and 1 become 0, 1 and 2.
            var encoded = (unixTime << 1) ^ (unixTime >> 63);

            var pzvar = (ulong)encoded;
            // Odd encoded values give all one bits here and even values give zero; XOR with the
            // halved value then restores the sign, so 1 decodes to -1.
            var pzfirst = 0 - (pzvar & 1);
            var pzsecond = pzvar >> 1;
            var pzlong = unchecked((long)(pzsecond ^ pzfirst));

            var dt = ToDateTime(pzlong);
        }

        public static readonly DateTime Epoch = new DateTime(1970, 1, 1);

        public static long From(DateTime date)
        {
            // Integer division drops sub-millisecond ticks, and dates before the epoch give
            // negative counts.
            return (date - Epoch).Ticks / TimeSpan.TicksPerMillisecond;
        }

        public static DateTime ToDateTime(long unixTime)
        {
            return Epoch.AddMilliseconds(unixTime);
        }

        public static DateTime ToDateTime(TimeSpan timeSpan)
        {
            return ToDateTime((long)timeSpan.TotalMilliseconds);
        }

        public static DateTime ToLocalDateTime(TimeSpan timeSpan)
        {
            return TimeZone.CurrentTimeZone.ToLocalTime(ToDateTime(timeSpan));
        }
    }
}
