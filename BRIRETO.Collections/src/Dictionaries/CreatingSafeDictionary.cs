/*
 * Locked dictionary whose indexer creates missing values through the inner CreatingDictionary,
 * using the Creator passed to the constructor.
 */
using System;

namespace BRIRETO.Collections.Dictionaries {
  public class CreatingSafeDictionary<TKey, TValue>
    : SafeDictionary<TKey, TValue, CreatingDictionary<TKey, TValue>> {
    public CreatingSafeDictionary(Converter<TKey, TValue> creator) {
      this._dictionary.Creator = creator;
    }

    public new TValue this[TKey key] {
      get {
        TValue v;
        // The field is typed as CreatingDictionary, so its creating indexer is used and the
        // create-and-store happens inside this lock.
        lock(SyncRoot)
          v = this._dictionary[key];

        return v;
      }
      set {
        lock(SyncRoot) {
          base[key] = value;
        }
      }
    }

    public void Execute(TKey key, Action<TValue> action) {
      lock(SyncRoot) {
        action(this[key]);
      }
    }
  }
}
