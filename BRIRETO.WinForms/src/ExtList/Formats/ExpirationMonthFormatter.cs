/*
 * Reads an int as year*100+month. For example, 1207 gives month 7, "Jul", and year 12; values of
 * zero or below give an empty string.
 */
using System.Globalization;

namespace BRIRETO.WinForms.ExtList.Formats {
    public class ExpirationMonthFormatter : Formatter<int> {
        public override string Format(int item) => item > 0 ? $"{CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames[item % 100 - 1]} {item / 100}" : string.Empty;
    }
}
