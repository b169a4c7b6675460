/*
 * A single margin tier: a margin amount that is either absolute or a fraction, optionally bounded
 * by a contract count. It carries a deleted flag that is used when tiers are merged.
 */
namespace BRIRETO.Api.Impl.Risk
{
    using System;

    using BRIRETO.Api.Impl.Strings;
    using BRIRETO.Api.Internal.Risk;
    using BRIRETO.Api.Values;

    using global::BRIRETO.Api.Accounts;
    using global::BRIRETO.Api.Contracts;
    using global::BRIRETO.Api.Exchanges;
    using global::BRIRETO.Api.Traders.Categories;

    internal class RiskLimitMarginLevel : IComparable<RiskLimitMarginLevel>, IRiskLimitMarginLevel
    {
        public RiskLimitMarginLevel(double value, bool absolute, int positionLimit, bool isDeleted)
        {
            Absolute = absolute;
            Value = value;
            PositionLimit = positionLimit;
            IsDeleted = isDeleted;
        }

        public bool Absolute { get; set; }

        public double Value { get; set; }

        public bool IsDeleted { get; internal set; }

        public int PositionLimit { get; set; }

        /// <summary>
        /// Orders non-absolute tiers before absolute ones, then by PositionLimit, then by Value.
        /// IsDeleted plays no part.
        /// </summary>
        public int CompareTo(RiskLimitMarginLevel other)
        {
            var res = Absolute.CompareTo(other?.Absolute);
            if (res != 0) return res;

            res = PositionLimit.CompareTo(other?.PositionLimit);
            if (res != 0) return res;

            return (Value.CompareTo(other?.Value));
        }

        public override string ToString()
        {
            // Example: PositionLimit 500 with a non-absolute Value of 0.25 gives "< ", the
            // formatted 500, " contracts, ", and then 0.25 as a whole percent in the current
            // culture. A zero limit omits the prefix.
            return
                (PositionLimit > 0 ? "< " + KiloNumberFormatter.Format(PositionLimit) + " contracts, " : string.Empty)
                + (Absolute ? $"{Value:C}" : $"{Value:P0}");
        }
    }
}
