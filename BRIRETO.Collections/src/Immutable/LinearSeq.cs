/*
 * Base for sequences walked from the front. Both Count and the indexer enumerate from the start,
 * so each costs time proportional to the length or the position.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Collections.Immutable
{
	public abstract class LinearSeq<T> : Seq<T>
	{
		public abstract T Head { get; }

		public abstract LinearSeq<T> GetTail();

		public override int Count => Enumerable.Count(this);

		public static LinearSeq<T> Create(IEnumerable<T> items) => List<T>.Create(items);

		public static LinearSeq<T> Create(T item) => List<T>.Create(item);

		public override T this[int indx]
		{
			get
			{
				var index = 0;
				foreach (var item in this)
				{
					if (index == indx)
					{
						return item;
					}

					index++;
				}
				// Reached for a negative index or one past the end, but only after the whole
				// sequence has been walked.
				throw new IndexOutOfRangeException();
			}
		}

		public override Seq<T> ToLinearSeq() => this;
	}
}
