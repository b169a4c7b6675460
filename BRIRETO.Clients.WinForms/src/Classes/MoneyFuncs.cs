/*
 * Formats an amount as a currency sign followed by the value with group separators and two
 * decimals. Under en-US, ("EUR", 1234.5) gives "€1,234.50".
 */
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Classes
{
    public static class MoneyFuncs
    {
        private static readonly Dictionary<string, string> CurrencySigns = new Dictionary<string, string>
        {
            [string.Empty] = "$",
            ["USD"] = "$",
            ["GBP"] = "£",
            ["EUR"] = "€"
        };

        public static string ToString(string currencyName, double value)
        {
            return GetCurrencySign(currencyName) + value.ToString("#,0.00");
        }

        private static string GetCurrencySign(string currencyName)
        {
            // An empty name maps to "$"; an unlisted name such as "CHF" is used as its own prefix.
            return CurrencySigns.Lookup(currencyName)
                .IfNone(currencyName);
        }
    }
}
