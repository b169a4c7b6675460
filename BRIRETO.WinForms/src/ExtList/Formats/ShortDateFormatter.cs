/*
 * Shows a DateTime in the current culture's short date pattern, with a static Format_ for direct
 * calls.
 */
using System;

namespace BRIRETO.WinForms.ExtList.Formats {
    public class ShortDateFormatter : Formatter<DateTime> {
        public override string Format(DateTime value) {
            return Format_(value);
        }

        public static string Format_(DateTime value) {
            return value.ToShortDateString();
        }
    }
}
