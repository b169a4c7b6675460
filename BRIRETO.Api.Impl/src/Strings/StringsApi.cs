/*
 * Facade for text formatting and parsing. Price, mask and kilo-number calls pass straight to
 * StringFuncs and KiloNumberFormatter. Contract-specific parsing goes through the contract
 * acquired for the given ID. The month helpers map between a month code letter and a number with
 * different failure behaviour: an unknown code gives 0, while an unknown number throws.
 */
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Orders.Drafts;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Utils;
using BRIRETO.Domain.Common.Contracts;
using BRIRETO.ProtoSharp;

namespace BRIRETO.Api.Impl.Strings
{
    internal class StringsApi : IStringsApi
    {
        private readonly IContracts _contracts;
        private readonly IOrderDraftToString _orderDraftToString;

        public StringsApi(
            IContracts contracts,
            IOrderDraftToString orderDraftToString)
        {
            _contracts = contracts;
            _orderDraftToString = orderDraftToString;
        }

        public string AvgPriceToString(int priceFormat, int priceMultiplier, double tickSize, double price) =>
            StringFuncs.AvgPriceToString(priceFormat, priceMultiplier, tickSize, price);

        /// <summary>
        /// The contract is acquired for each call, and the contract's own ParsePrice turns the text
        /// into a price.
        /// </summary>
        public double ParsePrice(Api.Contracts.ContractID contractID, string priceStr) =>
           _contracts.AcquireContract(contractID).ParsePrice(priceStr);

        public string FormatKiloNumber(long value) =>
            KiloNumberFormatter.Format(value);

        /// <summary>
        /// The nullable return type lets a parse failure come back as null instead of a number.
        /// </summary>
        public long? ParseKiloNumber(string value) =>
            KiloNumberFormatter.Parse(value);

        // Price Format
        public string PriceToString(int priceFormat, int priceMultiplier, double tickSize, double price) =>
            StringFuncs.PriceToString(priceFormat, priceMultiplier, tickSize, price);

        public string GetPriceMask(int priceFormat, double tickSize) =>
            StringFuncs.GetPriceMask(priceFormat, tickSize);

        public string DraftToString(BaseOrderDraft orderDraft) =>
            _orderDraftToString.ToString(orderDraft);

        /// <summary>
        /// Each overload builds a new PriceIntern; nothing is cached or shared between calls.
        /// </summary>
        public IPriceIntern CreatePriceIntern(int priceFormat, int priceMultiplier, double tickSize, double? value) =>
            new PriceIntern(priceFormat, priceMultiplier, tickSize, value);

        public IPriceIntern CreatePriceIntern(int priceFormat, int priceMultiplier, double tickSize, double? value, double minValue, double maxValue) =>
            new PriceIntern(priceFormat, priceMultiplier, tickSize, value, minValue, maxValue);

        /// <summary>
        /// This overload takes its price format settings from the contract instead of from separate
        /// arguments.
        /// </summary>
        public IPriceIntern CreatePriceIntern(Api.Contracts.IContract contract, double? value, double minValue, double maxValue) =>
            new PriceIntern(contract, value, minValue, maxValue);

        /// <summary>
        /// An unrecognised month code maps to 0 rather than throwing.
        /// </summary>
        public int GetContractMonthNumber(char monthCode) =>
            ContractMonth.CodeToNumber(monthCode).IfNone(0);

        /// <summary>
        /// An out-of-range month number throws GFException wrapping ArgumentOutOfRangeException,
        /// unlike the code-to-number direction, which falls back to 0.
        /// </summary>
        public char GetContractMonthChar(int monthNumber) =>
            ContractMonth.NumberToCode(monthNumber).IfNone(() => throw new Exceptions.GFException(new System.ArgumentOutOfRangeException("Invalid monthNumber")));
    }
}
