using System;
using System.Collections.Generic;

namespace BRIRETO.Collections.Immutable
{
	/// <summary>
	/// Represents an immutable, random access enumerable list of elements
	/// </summary>
	/// <typeparam name="T">Element type</typeparam>
	public abstract class IndexedSeq<T> : Seq<T>
	{
		protected IndexedSeq() { }

		public static IndexedSeq<T> Create(IEnumerable<T> items) => Vector<T>.Create(items);

		public static IndexedSeq<T> Create(T item) => Vector<T>.Create(item);

		public virtual int BinarySearch(T value, Comparison<T> comparison) =>
			BinarySearch(x => comparison(value, x));

		public virtual int BinarySearch(Func<T, int> comparer)
		{
			var first = 0;
			var count = this.Count;

			var lo = first;
			var hi = first + count - 1;
			while (lo <= hi)
			{
				// Avoids the overflow of '(lo + hi) / 2'
				int mid = lo + ((hi - lo) >> 1);
				var order = -comparer(this[mid]);

				if (order == 0)
					return mid;
				if (order < 0)
					lo = mid + 1;
				else
					hi = mid - 1;
			}
			return ~lo;
		}

		public override Seq<T> ToIndexedSeq() => this;
	}
}
