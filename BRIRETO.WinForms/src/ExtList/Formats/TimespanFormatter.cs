/*
 * Adds the span to today's midnight and prints the culture's short time pattern. Whole days are
 * lost, so 1 day 2 hours shows as 2:00.
 */
using System;

namespace BRIRETO.WinForms.ExtList.Formats {
    public class TimespanFormatter : Formatter<TimeSpan> {
        public override string Format(TimeSpan value) {
            return Format_(value);
        }

        public static string Format_(TimeSpan value) {
            return (DateTime.Today + value).ToString("t");
        }
    }
}
