/*
 * Shows only the whole-day count of a TimeSpan, so 2 days 23 hours gives 2. The second placeholder
 * passes that count with the "day" format to LocalizedPluralFormatter for the unit text.
 */
using System;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.ExtList.Formats {
    public class DaysTimespanFormatter : Formatter<TimeSpan> {
        public override string Format(TimeSpan item) {
            return Format_(item);
        }

        public static string Format_(TimeSpan item) {
            return string.Format(new LocalizedPluralFormatter(), "{0} {0:day}", item.Days);
        }
    }
}
