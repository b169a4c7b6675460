/*
 * Abstract immutable key-value map whose Empty and factory methods all produce HashMap instances.
 * Lookups return an Option, and GetOrElse unwraps it with either a fixed fallback or a function
 * called only when the key is missing.
 */
using System;
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Collections.Immutable
{
	public abstract class Map<TKey, TValue> : Iterable<KeyValuePair<TKey, TValue>>
	{
		public static readonly Map<TKey, TValue> Empty = HashMap<TKey, TValue>.Empty;

		public abstract Map<TKey, TValue> _Update(TKey key, TValue value);

		public static Map<TKey, TValue> Create(TKey key, TValue value) => HashMap<TKey, TValue>.Create(key, value);

		public static Map<TKey, TValue> Create(IEnumerable<KeyValuePair<TKey, TValue>> items) => HashMap<TKey, TValue>.Create(items);

		public abstract Option<TValue> Get(TKey key);

		public Option<TValue> this[TKey key] => Get(key);

		public TValue GetOrElse(TKey key, TValue defaultValue) =>
			GetOrElse(key, () => defaultValue);

		public TValue GetOrElse(TKey key, Func<TValue> defaultValue) =>
			Get(key).IfNone(defaultValue);

		/// <summary>
		/// Key equality uses the default equality comparer for TKey.
		/// </summary>
		protected static bool IsKeyEqual(TKey a, TKey b) => System.Collections.Generic.EqualityComparer<TKey>.Default.Equals(a, b);
	}
}
