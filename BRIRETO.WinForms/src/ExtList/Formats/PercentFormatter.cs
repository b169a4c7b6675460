/*
 * Formats a fraction as a two-decimal percentage through FormatFuncs.FormatPercent, so 0.5 gives
 * "50.00%".
 */
namespace BRIRETO.WinForms.ExtList.Formats {
    public class PercentFormatter : Formatter<double> {
        public override string Format(double value) {
            return Format_(value);
        }

        public static string Format_(double value) {
            return FormatFuncs.FormatPercent(value);
        }
    }
}
