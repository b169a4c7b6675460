/*
 * Locked dictionary over a plain Dictionary; the second constructor replaces the initial empty one
 * with a copy of other's entries.
 */
using System.Collections.Generic;

namespace BRIRETO.Collections.Dictionaries {
  public class SafeDictionary<TKey, TValue> : SafeDictionary<TKey, TValue, Dictionary<TKey, TValue>> {
    public SafeDictionary() {
    }

    public SafeDictionary(IDictionary<TKey, TValue> other) {
      this._dictionary = new Dictionary<TKey, TValue>(other);
    }
  }
}
