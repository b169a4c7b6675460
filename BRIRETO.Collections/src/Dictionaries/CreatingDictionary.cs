/*
 * Dictionary whose indexer getter builds a value with Creator and stores it the first time a
 * missing key is read.
 */
using System.Collections.Generic;

namespace BRIRETO.Collections.Dictionaries {
  public class CreatingDictionary<TKey, T> : Dictionary<TKey, T> {
    public System.Converter<TKey, T> Creator;

    public CreatingDictionary() {
    }

    public CreatingDictionary(System.Converter<TKey, T> creator) {
      this.Creator = creator;
    }

    public CreatingDictionary(System.Converter<TKey, T> creator, IEqualityComparer<TKey> comparer)
      : base(comparer) {
      this.Creator = creator;
    }

    public new T this[TKey key] {
      get {
        T t;
        if(!this.TryGetValue(key, out t)) {
          // Storing before returning means Creator runs once per key; Creator must be set before
          // any missing key is read.
          this[key] = t = this.Creator(key);
        }
        return t;
      }
      set { base[key] = value; }
    }
  }
}
