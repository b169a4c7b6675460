/*
 * Reports the local time zone's offset from UTC, for now or for a given time.
 */
using System;

namespace BRIRETO {
    public static class Time {
        public static TimeSpan GetUtcOffset() {
            return GetUtcOffset(DateTime.Now);
        }
        public static TimeSpan GetUtcOffset(DateTime time) {
            return TimeZone.CurrentTimeZone.GetUtcOffset(time);
        }
    }
}
