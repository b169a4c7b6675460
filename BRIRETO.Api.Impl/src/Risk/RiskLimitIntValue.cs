/*
 * A risk limit value that holds an optional integer, where null means the limit is cleared.
 * MergeWith produces a copy that takes the other value's number, submitter and deleted flag, so
 * the later value wins outright. A value of any other kind is ignored and this instance is
 * returned.
 */
namespace BRIRETO.Api.Impl.Risk
{
    using System;

    using BRIRETO.Api.Impl.Strings;
    using BRIRETO.Api.Internal.Risk;
    using BRIRETO.Api.Values.Contracts;
    using BRIRETO.Api.Values.Risk;

    using global::BRIRETO.Api.Accounts;
    using global::BRIRETO.Api.Contracts;
    using global::BRIRETO.Api.Exchanges;
    using global::BRIRETO.Api.Traders.Categories;

    using LanguageExt;

    using static LanguageExt.Prelude;

    internal class RiskLimitIntValue : RiskLimitValue
    {
        public RiskLimitIntValue(int? value) : this(false, value, None) { }

        internal RiskLimitIntValue(bool isDeleted, int? value, Option<string> submitter) : base(isDeleted, submitter)
        {
            IntValue = value;
        }

        public int? IntValue { get; private set; }

        public override bool IsCleared => !IntValue.HasValue;

        /// <summary>
        /// The cleared value starts undeleted and with no submitter, whatever this instance holds.
        /// </summary>
        public override IRiskLimitValue Cleared => new RiskLimitIntValue(null);

        public override IRiskLimitValue MergeWith(IRiskLimitValue value)
        {
            var other = value as RiskLimitIntValue;
            if (other == null) return this;

            var retVal = (RiskLimitIntValue)Clone();
            retVal.IntValue = other.IntValue;
            retVal.Submitter = other.Submitter;
            retVal.IsDeleted = other.IsDeleted;

            return retVal;
        }

        public override IRiskLimitValue Clone()
        {
            return new RiskLimitIntValue(IsDeleted, IntValue, Submitter);
        }

        public override int CompareTo(IRiskLimitValue other)
        {
            // A cleared value compares on presence only: against another cleared value it gives 0,
            // and against a set value it gives -1. A set value compares numerically; for example,
            // 5 against 9 gives -1.
            return IntValue == null ? IntValue.HasValue.CompareTo((other as RiskLimitIntValue)?.IntValue.HasValue) : IntValue.Value.CompareTo((other as RiskLimitIntValue)?.IntValue);
        }

        public override string ToString()
        {
            return IntValue.HasValue ? KiloNumberFormatter.Format(IntValue.Value) : "-";
        }

        public override string GetEditString()
        {
            // A null IntValue prints as an empty string here, while ToString shows "-".
            return IntValue.ToString();
        }
    }
}
