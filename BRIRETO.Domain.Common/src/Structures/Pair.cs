/*
 * An immutable pair with value equality and ordering by Left, then Right, using the default
 * comparers.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Domain.Common.Structures
{
	public class Pair<T, U> : IEquatable<Pair<T, U>>, IComparable<Pair<T, U>>
	{
		public readonly T Left;
		public readonly U Right;

		public Pair(T left, U right)
		{
			Left = left;
			Right = right;
		}

		public int CompareTo(Pair<T, U> other)
		{
			// <1,"b"> against <1,"a">: the Left values are equal, so the Right values decide and
			// the result is positive.
			int cmp = Comparer<T>.Default.Compare(Left, other.Left);
			if (cmp == 0)
				cmp = Comparer<U>.Default.Compare(Right, other.Right);

			return cmp;
		}

		public bool Equals(Pair<T, U> other)
		{
			// The null check is a reference comparison, since the class does not overload !=.
			return other != null && System.Collections.Generic.EqualityComparer<T>.Default.Equals(Left, other.Left) && System.Collections.Generic.EqualityComparer<U>.Default.Equals(Right, other.Right);
		}

		public override int GetHashCode()
		{
			// A null Left or Right throws here, and pairs with equal values in swapped slots hash
			// alike.
			return Left.GetHashCode() ^ Right.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is Pair<T, U> other && this.Equals(other);
		}

		public override string ToString()
		{
			return $"<{Left},{Right}>";
		}
	}
}
