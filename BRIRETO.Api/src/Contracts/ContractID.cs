/*
 * Identifies a contract by an integer value plus a pit flag that only the obsolete members set,
 * while the non-obsolete constructor and Create leave it false. Ordering, equality, hashing and
 * the == operator all use both the value and the flag, so the same value with different flags
 * gives two distinct IDs.
 */
using System;

namespace BRIRETO.Api.Contracts
{
    /// <summary>
    /// Identifier of contract which is be unique within <i>electronic/pit trading route</i>
    /// </summary>
    public sealed class ContractID : IComparable<ContractID>, IComparable
    {
        /// <summary>
        /// Value of contract ID which is unique within electronic or pit trading route
        /// </summary>
        public Int32 Value { get; }

        [Obsolete("Pit is not supported")]
        public Boolean IsPit { get; }

        [Obsolete("Pit is not supported")]
        public ContractID(Int32 value, Boolean isPit)
        {
            Value = value;
            IsPit = isPit;
        }

        public ContractID(Int32 value)
        {
            // IsPit keeps its default of false, so ToString shows such an ID as electronic.
            Value = value;
        }

        public static ContractID Create(Int32 contractID)
        {
            return new ContractID(contractID);
        }

        [Obsolete("Pit is not supported")]
        public static ContractID Create(Int32 contractID, Boolean isPit)
        {
            return new ContractID(contractID, isPit);
        }

        [Obsolete("Use Create instead")]
        public static ContractID CreateElectronic(Int32 contractID)
        {
            return new ContractID(contractID, false);
        }

        [Obsolete("Pit is not supported")]
        public static ContractID CreatePit(Int32 contractID)
        {
            return new ContractID(contractID, true);
        }

        public Int32 CompareTo(ContractID other)
        {
            // Any instance sorts after null.
            if (other == null)
            {
                return 1;
            }
            
            // Orders by value, then puts electronic before pit on a tie: (5, electronic) < (5,
            // pit) < (6, electronic).
            return Value < other.Value ? -1 : 
                   Value > other.Value ? 1 : 
                   !IsPit && other.IsPit ? -1 : 
                   IsPit && !other.IsPit ? 1 : 
                   0;
        }

        public Int32 CompareTo(Object obj)
        {
            // A non-null argument of another type makes the cast throw InvalidCastException.
            return obj == null ? 1 : CompareTo((ContractID) obj);
        }

        public override String ToString()
        {
            return $"({Value}, {(IsPit ? "pit" : "electronic")})";
        }

        public override Int32 GetHashCode()
        {
            // For value 7, an electronic ID hashes to -7 and a pit ID to 7.
            return IsPit ? Value : -Value;
        }

        public static Boolean operator ==(ContractID a, ContractID b)
        {
            // Two nulls compare equal, and null against an instance is false, since a lifted
            // comparison of null with a number is false.
            return a?.Value == b?.Value && a?.IsPit == b?.IsPit;
        }

        public static Boolean operator !=(ContractID a, ContractID b)
        {
            return !(a == b);
        }

        public Boolean Equals(ContractID other)
        {
            return other != null && Value == other.Value && IsPit == other.IsPit;
        }

        public override Boolean Equals(Object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            return obj is ContractID contractID && Equals(contractID);
        }
    }
}
