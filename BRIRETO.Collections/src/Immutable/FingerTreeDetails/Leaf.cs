/*
 * Wraps one value as a finger item of Size 1. It converts implicitly to and from the value, and
 * Default compares two leaves by their values.
 */
using System;

namespace BRIRETO.Collections.Immutable.FingerTreeDetails
{
	public static class LeafComparison<T> where T : IComparable<T>
	{
		public static readonly Comparison<Leaf<T>> Default =
			(x, y) => x.Value.CompareTo(y.Value);
	}

	public struct Leaf<T> : FingerTreeItem
	{
		public T Value;

		public Leaf(T Value)
		{
			this.Value = Value;
		}

		public int Size => 1;

		public override string ToString() => Value.ToString();

		public static implicit operator T(Leaf<T> leaf) => leaf.Value;

		public static implicit operator Leaf<T>(T value) => new Leaf<T>(value);
	}
}
