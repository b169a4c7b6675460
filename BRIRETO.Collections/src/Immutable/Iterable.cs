/*
 * Base for collections built around ToEnumerable. Conversions, ToString, enumeration and ForEach
 * all go through it, so subclasses supply ToEnumerable and IsEmpty and inherit the rest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Collections.Immutable
{
	public abstract class Iterable<T> : Traversable<T>, IEnumerable<T>
	{
		public abstract IEnumerable<T> ToEnumerable();

		public virtual List<T> ToList() => List<T>.Create(ToEnumerable());

		/// <summary>
		/// By default a Seq is a List, so subclasses that are already sequences override this to
		/// return themselves.
		/// </summary>
		public virtual Seq<T> ToSeq() => ToList();

		public virtual Seq<T> ToIndexedSeq() => ToVector();

		public virtual Seq<T> ToLinearSeq() => ToList();

		public virtual Vector<T> ToVector() => Vector<T>.Create(ToEnumerable());

		public virtual Map<TKey, T> ToMap<TKey>(Func<T, TKey> func) =>
			Map<TKey, T>.Create(ToEnumerable().Select(x => new KeyValuePair<TKey, T>(func(x), x)));

		/// <summary>
		/// Prints the runtime type name followed by the items joined with commas inside
		/// parentheses.
		/// </summary>
		public override string ToString() =>
			GetType().Name + "(" + string.Join(",", ToEnumerable()) + ")";

		public virtual IEnumerator<T> GetEnumerator() => ToEnumerable().GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		/// <summary>
		/// Goes through GetEnumerator, so an override of it also changes the order ForEach sees.
		/// </summary>
		public override void ForEach(Action<T> action)
		{
			foreach (var item in this)
			{
				action(item);
			}
		}
	}
}
