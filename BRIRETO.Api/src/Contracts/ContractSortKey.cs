using System;

namespace BRIRETO.Api.Contracts
{
    /// <summary>
    /// The key to sort contracts by. This is a struct, and hence has pass-by-value semantics.
    /// </summary>
    /// <seealso cref="System.IComparable{ContractSortKey}" />
    /// <seealso cref="System.IEquatable{ContractSortKey}" />
    [Serializable]
    public struct ContractSortKey : IComparable<ContractSortKey>, IEquatable<ContractSortKey>
    {
        private readonly Int32 _additional; //price level, strike price, whatever else (such as put vs. call)

        /// <summary>
        /// The base symbol.
        /// </summary>
        public readonly String BaseSymbol;

        /// <summary>
        /// The month the contract month expires in.
        /// </summary>
        public readonly Int32 MonthYear;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractSortKey"/> struct.
        /// </summary>
        /// <param name="baseSymbol">The base symbol.</param>
        /// <param name="monthYear">The month/ year the contract expires.</param>
        /// <param name="additional">The additional value, such as a strike price or put vs. call.</param>
        public ContractSortKey(String baseSymbol, Int32 monthYear, Int32 additional)
        {
            BaseSymbol = baseSymbol;
            MonthYear = monthYear;
            _additional = additional;
        }

        /// <summary>
        /// Compares to another <see cref="ContractSortKey"/>.
        /// </summary>
        /// <param name="other">The other <see cref="ContractSortKey"/>.</param>
        /// <returns>The compare-to value.</returns>
        public Int32 CompareTo(ContractSortKey other)
        {
            var result = String.CompareOrdinal(BaseSymbol, other.BaseSymbol);
            if (result == 0)
                result = MonthYear.CompareTo(other.MonthYear);
            if (result == 0)
                result = _additional.CompareTo(other._additional);
            return result;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// Based on http://stackoverflow.com/a/263416.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>

        public override Int32 GetHashCode()
        {
            unchecked
            {
                var hashCode = _additional;
                hashCode = (hashCode * 397) ^ (BaseSymbol != null ? BaseSymbol.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ MonthYear;
                return hashCode;
            }
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(ContractSortKey other)
        {
            return _additional == other._additional && String.Equals(BaseSymbol, other.BaseSymbol) && MonthYear == other.MonthYear;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;

            return obj is ContractSortKey && Equals((ContractSortKey) obj);
        }
    }
}
