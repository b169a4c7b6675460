/*
 * Shows a DateTime in the current culture's short time pattern, without the date.
 */
using System;

namespace BRIRETO.WinForms.ExtList.Formats {
    public class ShortTimeFormatter : Formatter<DateTime> {
        public override string Format(DateTime value) {
            return value.ToShortTimeString();
        }
    }
}
