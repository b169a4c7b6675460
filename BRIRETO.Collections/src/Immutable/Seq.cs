/*
 * Adds indexing and Count to Iterable. IsEmpty is derived from Count, and IndexOf scans with
 * default equality, returning the first match or -1.
 */
using System;
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Collections.Immutable
{
	public abstract class Seq<T> : Iterable<T>
	{
		public abstract T this[int indx] { get; }
		public abstract int Count { get; }

		public Func<int, T> AsFunc() => x => this[x];
		
		public virtual int IndexOf(T value)
		{
			var index = 0;
			foreach (var item in ToEnumerable())
			{
				if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(item, value))
				{
					return index;
				}

				index++;
			}
			return -1;
		}

		public override bool IsEmpty => Count == 0;

		public override Seq<T> ToSeq() => this;
	}
}
