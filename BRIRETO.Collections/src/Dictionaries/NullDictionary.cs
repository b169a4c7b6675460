/*
 * Dictionary whose indexer returns default(T) for a missing key instead of throwing; FindFirst
 * returns the first value matching pred in enumeration order, or default(T) if none match.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Collections.Dictionaries {
  public class NullDictionary<TKey, T> : Dictionary<TKey, T> {
    public new T this[TKey key] {
      get {
        T t;
        if (!TryGetValue(key, out t))
          t = default(T);

        return t;
      }
      set { base[key] = value; }
    }

    public T FindFirst(Predicate<T> pred) {
      foreach (var val in Values) {
        if (pred(val))
          return val;
      }
      return default(T);
    }
  }
}
