/*
 * Helpers that render prices and order price text, using PriceIntern as the formatter. Each call
 * builds a throwaway PriceIntern from format, multiplier and tick size and asks it for text, so no
 * state is shared between calls.
 */
namespace BRIRETO.Api.Impl.Strings
{
    using System;
    using Contracts;
    using LanguageExt;
    using Values.Orders;
    using static System.Math;
    using static System.String;

    internal static class StringFuncs
    {
        public static string GetPriceMask(int priceFormat, double tickSize)
        {
            try
            {
                // Multiplier and value are both 0 because only the mask is wanted; any exception
                // from construction or mask building yields an empty string.
                var priceIntern = new PriceIntern(priceFormat, 0, tickSize, 0);
                return priceIntern.GetPriceMask();
            }
            catch (Exception)
            {
                return Empty;
            }
        }

        public static string PriceToString(int priceFormat, int priceMultiplier, double tickSize, double? price) =>
            new PriceIntern(priceFormat, priceMultiplier, tickSize, price).ToString();

        public static string PriceToString(int priceFormat, int priceMultiplier, double tickSize, double? price,
            System.Globalization.CultureInfo culture) =>
            new PriceIntern(priceFormat, priceMultiplier, tickSize, price).ToString(culture);

        public static string AvgPriceToString(int priceFormat, int priceMultiplier, double tickSize, double price)
        {
            // The given tick size is replaced by the finer of the contract's tick and the tick
            // implied by the format.
            return new PriceIntern(priceFormat, priceMultiplier, GetTicksize(priceFormat, tickSize), price).ToString();
        }

        private static double GetTicksize(int priceFormat, double tickSize)
        {
            double ticksize;

            // A non-negative format n gives 10 to the power -n, so 2 gives 0.01 and 0 gives 1; a
            // negative format -n gives 1/n, so -8 gives 0.125.
            if (priceFormat >= 0)
                ticksize = Pow(10, -priceFormat);
            else
                ticksize = 1.0 / (-priceFormat);
                
            // A positive contract tick smaller than the derived one wins: format 2 with tick 0.005
            // returns 0.005, while tick 0.25 returns 0.01. Zero or negative ticks are ignored.
            if( 0 < tickSize &&  ticksize > tickSize)
            {
                return tickSize;
            }

            return ticksize;
        }

        public static string GetTypePriceString(OrderType orderType,
                                                Option<Contract> contract,
                                                Option<double> price1,
                                                Option<double> price2,
                                                OrderFlags flags,
                                                ExecInst execInst)
        {
            // The order type supplies the format string with slots for two prices; a missing
            // contract yields empty strings for both.
            string strPrice = Format(orderType.ToFormat(), GetGenericPrice(contract, price1), GetGenericPrice(contract, price2));
            if(flags != OrderFlags.None)
                strPrice += @" "+flags;
            if(execInst == ExecInst.MarketPrice)
                strPrice += @" " + ExecInst.MarketPrice;
            return strPrice;
        }

        static string GetGenericPrice(Option<Contract> contract,
                                      Option<double> price) =>
            contract.MapSafe(c => c.PriceToString(price.ToNullable()))
                    .IfNone("");
    }
}
