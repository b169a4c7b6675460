/*
 * Minimal dictionary contract whose Keys and Values are List types, which SafeBaseDictionary meets
 * with copied lists.
 */
using System.Collections.Generic;

namespace BRIRETO.Collections.Dictionaries {
  public interface IBaseDictionary<TKey, TValue> {
    TValue this[TKey key] { get; set; }
    void Add(TKey key, TValue value);
    bool ContainsKey(TKey key);
    bool Remove(TKey key);
    List<TKey> Keys { get; }
    List<TValue> Values { get; }
  }
}
