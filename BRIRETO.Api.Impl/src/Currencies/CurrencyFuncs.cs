/*
 * Helpers for recognising the default currency by name and finding the contract that quotes a
 * currency's rate against the default.
 */
using System;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Contracts;
using JetBrains.Annotations;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Currencies
{
    [PublicAPI]
    internal static class CurrencyFuncs
    {
        public static bool IsDefault(Currency currency)
        {
            return IsDefault(currency.Name);
        }

        /// <summary>
        /// The check is an exact, case-sensitive match on "USD".
        /// </summary>
        public static bool IsDefault(string currencyName)
        {
            return currencyName == "USD";
        }

        /// <summary>
        /// The name is upper-cased and stripped of leading and trailing '*'. For example, "*eur"
        /// with default "USD" tries "EUR/USD" first and then "USD/EUR", each with " SP" added when
        /// forwardSpot is set.
        /// </summary>
        public static Option<Contract> FindUsdRateContract(
            this ICurrency currency,
            ICurrency @default,
            IContracts contracts,
            bool forwardSpot)
        {
            var curName = currency.Name.ToUpper().Trim('*');
            // The default currency has no rate against itself, so None is returned without a
            // lookup.
            if (curName == @default.Name)
            {
                return None;
            }

            string Combine(string @base, string quote)
            {
                return @base + "/" + quote + (forwardSpot ? " SP" : "");
            }

            return contracts.Get(Combine(curName, @default.Name))
                .OrElse(() => contracts.Get(Combine(@default.Name, curName)));
        }
    }
}
