/*
 * Formatting and parsing helpers for prices, kilo-style numbers, contract month codes and order
 * drafts. Price formatting and masks take the price format, multiplier and tick size as explicit
 * arguments, while ParsePrice takes a ContractID instead. CreatePriceIntern builds IPriceIntern
 * editors from either the raw parameters or an IContract, and two of its overloads also take min
 * and max values.
 */
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Utils
{
    public interface IStringsApi
    {
        string PriceToString(int priceFormat, int priceMultiplier, double tickSize, double price);
        string AvgPriceToString(int priceFormat, int priceMultiplier, double tickSize, double price);
        string GetPriceMask(int priceFormat, double tickSize);
        double ParsePrice(ContractID contractID, string price);
        string FormatKiloNumber(long value);
        long? ParseKiloNumber(string value);
        IPriceIntern CreatePriceIntern(int priceFormat, int priceMultiplier, double tickSize, double? value);
        IPriceIntern CreatePriceIntern(int priceFormat, int priceMultiplier, double tickSize, double? value, double minValue,
            double maxValue);
        IPriceIntern CreatePriceIntern(IContract contract, double? value, double minValue, double maxValue);
        /// <summary>
        /// GetContractMonthChar and GetContractMonthNumber convert in opposite directions between a
        /// month number and its code character.
        /// </summary>
        char GetContractMonthChar(int monthNumber);
        int GetContractMonthNumber(char monthCode);
        string DraftToString(BaseOrderDraft orderDraft);
    }
}
