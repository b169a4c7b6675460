/*
 * Turns a currency name into display text: null becomes an empty string, and every other value
 * passes through unchanged.
 */
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Views.PerformanceAnalyze
{
    class CurrencyNameFormatter : Formatter<string>
    {
        public override string Format(string item)
        {
            return Format_(item);
        }

        public static string Format_(string item)
        {
            return item == null ? string.Empty : item;
        }

    }
}
