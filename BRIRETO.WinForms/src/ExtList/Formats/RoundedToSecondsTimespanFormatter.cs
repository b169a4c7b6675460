/*
 * Drops milliseconds from a TimeSpan and prints it in the constant "c" form. For example, 1 day
 * 2:03:04.9 gives "1.02:03:04".
 */
using System;

namespace BRIRETO.WinForms.ExtList.Formats {
    public class RoundedToSecondsTimespanFormatter : Formatter<TimeSpan> {
        public override string Format(TimeSpan item) {
            return Format_(item);
        }

        public static string Format_(TimeSpan item) {
            return $"{new TimeSpan(item.Days, item.Hours, item.Minutes, item.Seconds):c}";
        }
    }
}
