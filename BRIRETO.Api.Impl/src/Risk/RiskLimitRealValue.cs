/*
 * Holds a risk limit whose setting is an optional floating-point number, where null means the
 * limit is cleared. It builds on the RiskLimitValue base. MergeWith and Clone copy the number
 * together with the inherited deletion flag and submitter. CompareTo orders values, and ToString
 * renders them both for display and for editing.
 */
using System;
using BRIRETO.Api.Internal.Risk;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Risk
{
    internal class RiskLimitRealValue : RiskLimitValue
    {
        #region Properties

        public double? RealValue { get; private set; }

        public override bool IsCleared => !RealValue.HasValue;

        /// <summary>
        /// Returns a fresh cleared value that is not deleted and has no submitter; the current
        /// instance is left unchanged.
        /// </summary>
        public override IRiskLimitValue Cleared => new RiskLimitRealValue(null);

        #endregion

        #region Construction

        public RiskLimitRealValue(double? value) : this(false, value, None)
        {
        }

        internal RiskLimitRealValue(bool isDeleted, double? value, Option<string> submitter) : base(isDeleted, submitter) => RealValue = value;

        #endregion

        #region Methods

        /// <summary>
        /// Any other kind of value is ignored and this instance is returned. A real value yields a
        /// clone that takes the incoming number, submitter and deletion flag: 5.0 merged with a
        /// deleted 7.5 gives a deleted 7.5, while this instance stays 5.0.
        /// </summary>
        public override IRiskLimitValue MergeWith(IRiskLimitValue value)
        {
            switch (value)
            {
                case RiskLimitRealValue valueBool:
                    var mergeLimit = (RiskLimitRealValue)Clone();
                    mergeLimit.RealValue = valueBool.RealValue;
                    mergeLimit.Submitter = valueBool.Submitter;
                    mergeLimit.IsDeleted = valueBool.IsDeleted;
                    return mergeLimit;

                default:
                    return this;
            }
        }

        public override IRiskLimitValue Clone()
        {
            return new RiskLimitRealValue(IsDeleted, RealValue, Submitter);
        }

        /// <summary>
        /// Two set values compare numerically, a set value ranks above a cleared one, and two
        /// cleared values compare as equal.
        /// </summary>
        public override int CompareTo(IRiskLimitValue other) => RealValue?.CompareTo((other as RiskLimitRealValue)?.RealValue) ?? RealValue.HasValue.CompareTo((other as RiskLimitRealValue)?.RealValue.HasValue);

        /// <summary>
        /// A cleared value shows as a hyphen.
        /// </summary>
        public override string ToString() => RealValue?.ToString() ?? "-";

        public override string GetEditString()
        {
            return ToString();
        }

        #endregion
    }
}
