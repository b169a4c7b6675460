/*
 * Shows a DateTime converted to local time with millisecond precision. The time alone is shown for
 * today's local date, and month/day is added otherwise.
 */
using System;

namespace BRIRETO.WinForms.ExtList.Formats {
    public class UTCTodaysTimeFormatter : Formatter<DateTime> {
        public const string FullTimeFormatPrecise = "MMM/dd HH:mm:ss.fff";
        public const string TodayTimeFormatPrecise = "HH:mm:ss.fff";

        public override string Format(DateTime value) {
            return Format_(value);
        }

        public static string Format_(DateTime value) {
            // MinValue and MaxValue are treated as no value and give an empty string.
            if (value == DateTime.MinValue || value == DateTime.MaxValue) return string.Empty;
            // Local values are unchanged here, while Utc and Unspecified kinds are converted as
            // UTC.
            value = value.ToLocalTime();
            return value.ToString(value.Date == DateTime.Today ? TodayTimeFormatPrecise : FullTimeFormatPrecise);
        }
    }
}
