/*
 * Dictionary whose indexer returns a shared T for missing keys without storing it, while Get
 * stores a fresh T.
 */
using System.Collections.Generic;

namespace BRIRETO.Collections.Dictionaries {
  public class DummyDictionary<TKey, T> : Dictionary<TKey, T> where T : new() {
    private static readonly T dummy = new T();

    public new T this[TKey key] {
      get {
        T t;
        if (!TryGetValue(key, out t))
          t = dummy;

        return t;
      }
      set { base[key] = value; }
    }

    protected T Get(TKey key) {
      T val;
      if (!TryGetValue(key, out val)) this[key] = val = new T();
      return val;
    }
  }
}
