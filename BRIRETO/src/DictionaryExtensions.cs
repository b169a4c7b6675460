using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO
{
    /// <summary>Option-returning lookups on any dictionary (IDictionary, IReadOnlyDictionary and their classes).</summary>
    public static class DictionaryExtensions
    {
        /// <summary>The value under key, None when the key is absent (or its value is null).</summary>
        public static Option<V> Lookup<K, V>(this IEnumerable<KeyValuePair<K, V>> dictionary, K key)
        {
            V value;
            switch (dictionary)
            {
                case IDictionary<K, V> d:
                    return d.TryGetValue(key, out value) ? Prelude.Optional(value) : Option<V>.None;
                case IReadOnlyDictionary<K, V> r:
                    return r.TryGetValue(key, out value) ? Prelude.Optional(value) : Option<V>.None;
            }
            var comparer = System.Collections.Generic.EqualityComparer<K>.Default;
            foreach (var pair in dictionary)
                if (comparer.Equals(pair.Key, key))
                    return Prelude.Optional(pair.Value);
            return Option<V>.None;
        }

        /// <summary>The value under key; when absent, create's value is added and returned.</summary>
        public static V Lookup<K, V>(this IDictionary<K, V> dictionary, K key, Func<V> create)
        {
            if (!dictionary.TryGetValue(key, out var value))
                dictionary.Add(key, value = create());
            return value;
        }

        public static V Lookup<K, V>(this ConcurrentDictionary<K, V> dictionary, K key, Func<V> create) =>
            dictionary.GetOrAdd(key, _ => create());

        /// <summary>The value under key; when absent, create runs and a Some it gives is added.</summary>
        public static Option<V> Lookup<K, V>(this IDictionary<K, V> dictionary, K key, Func<Option<V>> create)
        {
            if (dictionary.TryGetValue(key, out var value))
                return Prelude.Optional(value);
            var created = create();
            created.IfSome(v => dictionary.Add(key, v));
            return created;
        }
    }
}
