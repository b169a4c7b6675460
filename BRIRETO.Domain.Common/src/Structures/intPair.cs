/*
 * Specializes the generic pair to two ints, giving typed comparison and equality that both forward
 * to the base pair's own implementations, so ordering and equality follow the base.
 */
using System;

namespace BRIRETO.Domain.Common.Structures
{
    public class intPair : Pair<int, int>, IComparable<intPair>, IEquatable<intPair>
    {
        public intPair(int left, int right)
            : base(left, right)
        {
        }

        public int CompareTo(intPair other)
        {
            return base.CompareTo(other);
        }

        public bool Equals(intPair other)
        {
            return base.Equals((Pair<int, int>)other);
        }
    }
}
