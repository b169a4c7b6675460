/*
 * Abstract base for risk limit values, holding the deletion flag and submitter that every kind of
 * value carries. Subclasses supply the value itself along with clearing, merging, cloning,
 * ordering and text forms. Equality is defined through CompareTo, so two values are equal when
 * they compare as zero.
 */
using System;
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Msgs.Risk;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Risk
{
    internal abstract class RiskLimitValue : IComparable<IRiskLimitValue>, IRiskLimitValue
    {
        #region Properties

        public abstract bool IsCleared { get; }

        /// <summary>
        /// The setters are protected so that a subclass's MergeWith can overwrite these on a clone.
        /// </summary>
        public Option<string> Submitter { get; protected set; }

        public bool IsDeleted { get; protected set; }

        public abstract IRiskLimitValue Cleared { get; }

        #endregion

        #region Construction

        protected RiskLimitValue(bool isDeleted, Option<string> submitter)
        {
            IsDeleted = isDeleted;
            Submitter = submitter;
        }

        #endregion

        #region Methods

        public abstract IRiskLimitValue MergeWith(IRiskLimitValue value);

        internal virtual void Update(RiskLimitMsg data)
        {
            MergeWith(RiskLimitValueFactories.Create(data));
        }

        public abstract IRiskLimitValue Clone();

        public abstract int CompareTo(IRiskLimitValue other);

        /// <summary>
        /// An object that is not a RiskLimitValue reaches CompareTo as null.
        /// </summary>
        public override bool Equals(object obj) => CompareTo(obj as RiskLimitValue) == 0;

        public abstract override string ToString();

        public abstract string GetEditString();
        #endregion
    }
}
