/*
 * Holds the string keys that name extended parameters of a base contract, so code can compare and
 * look them up through shared constants.
 */
namespace BRIRETO.Domain.Common.Contracts
{
    public static class BaseContractExtendedParameterConsts
    {
        public const string Secured = "Secured";
        public const string Weekly = "Weekly";
        public const string TASPair = "TASPair";
        public const string TASInDeltaPrice = "TASInDeltaPrice";
        public const string CanAutoLiquidate = "CanAutoLiquidate";
        public const string OptionModel = "OptionModel";
        public const string FixingPriceContract = "FixingPriceContract";
        /// <summary>
        /// Unlike the other keys, this value contains a space and so differs from its field name.
        /// </summary>
        public const string CashSettled = "Cash Settled";
        public const string MarginDisplayPercentage = "MarginDisplayPercentage";
    }
}
