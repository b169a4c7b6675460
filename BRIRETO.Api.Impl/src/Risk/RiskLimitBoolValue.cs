/*
 * Holds a risk limit value as an optional boolean, where null means cleared. It merges by copying
 * the value, submitter and deletion flag from another boolean value. It orders values for
 * comparison and shows them as "Enabled", "Disabled" or "-".
 */
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Values.Risk;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Risk
{
    internal class RiskLimitBoolValue : RiskLimitValue
    {
        public bool? BoolValue { get; private set; }
        public override bool IsCleared => BoolValue == null;

        public override IRiskLimitValue Cleared => new RiskLimitBoolValue(null);



        /// <summary>
        /// The public constructor creates a value that is not deleted and has no submitter.
        /// </summary>
        public RiskLimitBoolValue(bool? value) : this(false, value, Prelude.None)
        {
        }

        internal RiskLimitBoolValue(bool isDeleted, bool? value, Option<string> submitter) : base(isDeleted, submitter)
        {
            BoolValue = value;
        }

        /// <summary>
        /// Merging returns a modified clone, so the original is left unchanged. A value of any
        /// other kind is ignored and this instance is returned.
        /// </summary>
        public override IRiskLimitValue MergeWith(IRiskLimitValue value)
        {
            switch (value)
            {
                case RiskLimitBoolValue boolValue:
                    {
                        var result = (RiskLimitBoolValue)Clone();
                        result.BoolValue = boolValue.BoolValue;
                        result.Submitter = boolValue.Submitter;
                        result.IsDeleted = boolValue.IsDeleted;
                        return result;
                    }
                default:
                    return this;
            }
        }

        public override IRiskLimitValue Clone()
        {
            return new RiskLimitBoolValue(IsDeleted, BoolValue, Submitter);
        }

        /// <summary>
        /// A cleared value is compared by HasValue, so it sorts before a set one: false against
        /// true gives -1. Set values compare as booleans, with false below true.
        /// </summary>
        public override int CompareTo(IRiskLimitValue other)
        {
            return BoolValue == null ? BoolValue.HasValue.CompareTo((other as RiskLimitBoolValue)?.BoolValue.HasValue) : BoolValue.Value.CompareTo(((other as RiskLimitBoolValue)?.BoolValue));
        }

        public override string ToString()
        {
            if (!BoolValue.HasValue)
                return "-";
            return BoolValue.Value ? "Enabled" : "Disabled";
        }

        public override string GetEditString()
        {
            return ToString();
        }
    }
}
