/*
 * Wraps any IDictionary in a class whose members take the lock on SyncRoot, adding conditional
 * removal, extraction, replacement and copying on top of the basic operations. Results that leave
 * the lock are either copies, such as CopyValues, Keys, CopyDictionary and ClearValues, or lazy
 * Locked enumerations that keep the lock while they run. Members that call each other, like
 * ExtractIf through RemoveAllIf or Execute through the indexer, take the lock again on the same
 * thread. Subclasses reach the inner store through the protected _dictionary field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;


namespace BRIRETO.Collections.Dictionaries {
  public class SafeDictionary<TKey, TValue, TDictionary> where TDictionary : IDictionary<TKey, TValue>, new() {
    public object SyncRoot { get; } = new object();
    protected TDictionary _dictionary = new TDictionary();
    public TDictionary Dictionary => _dictionary;
    public int Count => _dictionary.Count;

    /// <summary>
    /// The getter reads through Lookup under the lock and unwraps the Option with ValueUnsafe; the
    /// setter adds or overwrites.
    /// </summary>
    public TValue this[TKey key] {
      get => this.Lookup(key).ValueUnsafe();
      set {
        lock (SyncRoot) {
          _dictionary[key] = value;
        }
      }
    }

    public bool TryGetValue(TKey key, out TValue val) {
      lock (SyncRoot) {
        return _dictionary.TryGetValue(key, out val);
      }
    }

    public Option<TValue> Lookup(TKey key) {
      lock (SyncRoot) {
        return this._dictionary.Lookup(key);
      }
    }

    public TValue Lookup(TKey key, Func<TValue> create) {
      lock (SyncRoot) {
        return _dictionary.Lookup(key, create);
      }
    }

    public Option<TValue> Lookup(TKey key, Func<Option<TValue>> create) {
      lock (SyncRoot) {
        return _dictionary.Lookup(key, create);
      }
    }

    public void Add(TKey key, TValue value) {
      lock (SyncRoot) {
        this._dictionary.Add(key, value);
      }
    }

    /// <summary>
    /// Returns the value already stored under key without changing it, or adds value and returns
    /// default(TValue). A default result therefore means the add happened unless the stored value
    /// was itself default.
    /// </summary>
    public TValue TryAdd(TKey key, TValue value) {
      lock (SyncRoot) {
        if (this._dictionary.ContainsKey(key))
          return this._dictionary[key];
        this._dictionary.Add(key, value);
        return default(TValue);
      }
    }

    /// <summary>
    /// Only remove if predicate returns true.
    /// </summary>
    public bool RemoveIf(TKey key, Func<TValue, bool> predicate, bool notFoundResult) {
      lock (SyncRoot) {
        // Example: absent key returns notFoundResult unchanged; present key whose predicate is
        // false returns false and keeps the entry.
        if (!_dictionary.ContainsKey(key)) return notFoundResult;
        if (!predicate(_dictionary[key])) return false;
        _dictionary.Remove(key);
        return true;
      }
    }

    /// <summary>
    /// Remove all that matches predicate.
    /// </summary>
    /// <returns>true if >= one was removed</returns>
    public bool RemoveAllIf(Func<TValue, bool> predicate) {
      lock (SyncRoot) {
        // Keys are collected into a list before removal because the dictionary cannot be changed
        // while it is enumerated.
        var removelist = _dictionary.Where(kp => predicate(kp.Value)).Select(kp => kp.Key).ToList();

        foreach (var remove in removelist)
          _dictionary.Remove(remove);

        return removelist.Count > 0;
      }
    }

    public bool RemoveAllIf(Func<KeyValuePair<TKey, TValue>, bool> predicate) {
      lock (SyncRoot) {
        var removelist = (from kvp in _dictionary where predicate(kvp) select kvp.Key).ToList();

        foreach (var remove in removelist)
          _dictionary.Remove(remove);

        return removelist.Count > 0;
      }
    }


    public bool ContainsKey(TKey key) {
      lock (SyncRoot) {
        return this._dictionary.ContainsKey(key);
      }
    }

    public void Clear() {
      lock (SyncRoot) {
        _dictionary.Clear();
      }
    }

    public bool Remove(TKey key) {
      lock (SyncRoot) {
        return _dictionary.Remove(key);
      }
    }

    public TValue Extract(TKey key) {
      return Extract(key, default(TValue));
    }

    /// <summary>
    /// Lookup and removal happen under one lock, so no other thread can take or replace the value
    /// in between; an absent key returns notfound.
    /// </summary>
    public TValue Extract(TKey key, TValue notfound) {
      lock (SyncRoot) {
        if (_dictionary.ContainsKey(key)) {
          var result = _dictionary[key];
          _dictionary.Remove(key);
          return result;
        }
        return notfound;
      }
    }

    /// <summary>
    /// The found value converts to Some on return; an absent key gives None after the lock is
    /// released.
    /// </summary>
    public Option<TValue> ExtractSafe(TKey key) {
      lock (SyncRoot) {
        if (_dictionary.ContainsKey(key)) {
          var result = _dictionary[key];
          _dictionary.Remove(key);
          return result;
        }
      }
      return Prelude.None;
    }

    /// <summary>
    /// The predicate runs inside RemoveAllIf under the lock, and each match is recorded before it
    /// is removed, so the list holds exactly the removed values.
    /// </summary>
    public IEnumerable<TValue> ExtractIf(Func<TValue, bool> predicate) {
      var results = new List<TValue>();
      this.RemoveAllIf(
        x => {
          if (predicate(x)) {
            results.Add(x);
            return true;
          }
          return false;
        }
      );
      return results;
    }

    public IEnumerable<TValue> ExtractIf(Func<KeyValuePair<TKey, TValue>, bool> predicate) {
      var results = new List<TValue>();
      this.RemoveAllIf(
        x => {
          if (predicate(x)) {
            results.Add(x.Value);
            return true;
          }
          return false;
        }
      );
      return results;
    }


    /// <summary>
    /// Replace value in key if predicate is true.
    /// If item not exist, then set valueWhenNotFound.
    /// </summary>
    public bool ReplaceIf(TKey key, Func<TValue, bool> predicate, TValue newValue, bool valueWhenNotFound) {
      lock (SyncRoot) {
        // Example: with key absent and valueWhenNotFound true, the key is added with newValue and
        // true is returned; with key present the predicate alone decides.
        var result = this._dictionary.ContainsKey(key) ? predicate(_dictionary[key]) : valueWhenNotFound;
        if (result)
          _dictionary[key] = newValue;
        return result;
      }
    }

    /// <summary>
    /// This uses copy semantics hence thread safe to iterate over.
    /// </summary>
    public List<TValue> CopyValues {
      get { lock (SyncRoot) return new List<TValue>(_dictionary.Values); }
    }

    /// <summary>
    /// Returns the inner collection itself rather than a copy, taken without the lock, so it
    /// reflects later changes.
    /// </summary>
    public ICollection<TValue> SyncValues => _dictionary.Values;

    /// <summary>
    /// This uses lazy evaluation for speed but this has to be locked if iterating whole collection.
    /// </summary>
    public IEnumerable<TKey> LockedKeys {
      // Because yield sits inside the lock, the lock is taken on the first MoveNext and held until
      // enumeration ends or the enumerator is disposed, blocking other threads' locked calls
      // meanwhile.
      get {
        lock (SyncRoot) {
          foreach (var key in _dictionary.Keys) {
            yield return key;
          }
        }
      }
    }

    /// <summary>
    /// This uses lazy evaluation for speed but this has to be locked if iterating whole collection.
    /// </summary>
    public IEnumerable<TValue> LockedValues {
      get {
        lock (SyncRoot) {
          foreach (var value in _dictionary.Values) {
            yield return value;
          }
        }
      }
    }

    /// <summary>
    /// This uses lazy evaluation for speed but this has to be locked if iterating whole collection.
    /// </summary>
    public IEnumerable<KeyValuePair<TKey, TValue>> LockedDictionary {
      get {
        lock (SyncRoot) {
          foreach (var kvp in this._dictionary) {
            yield return kvp;
          }
        }
      }
    }

    public List<TValue> ClearValues() {
      lock (SyncRoot) {
        // Copy and clear share one lock, so each value is returned exactly once and none added in
        // between is lost.
        var result = new List<TValue>(_dictionary.Values);
        _dictionary.Clear();
        return result;
      }
    }

    public Dictionary<TKey, TValue> ClearDictionary() {
      lock (SyncRoot) {
        var result = new Dictionary<TKey, TValue>(_dictionary);
        this._dictionary.Clear();
        return result;
      }
    }

    public Dictionary<TKey, TValue> CopyDictionary() {
      lock (SyncRoot) {
        return new Dictionary<TKey, TValue>(this._dictionary);
      }
    }

    public List<TKey> Keys {
      get { lock (SyncRoot) return new List<TKey>(this._dictionary.Keys); }
    }

    /// <summary>
    /// Each entry is written as key:value followed by a newline, using each side's ToString.
    /// </summary>
    public override string ToString() {
      var sb = new StringBuilder();
      lock (SyncRoot) {
        foreach (var kvp in this._dictionary) {
          sb.AppendFormat("{0}:{1}\n", kvp.Key, kvp.Value);
        }
      }
      return sb.ToString();
    }

    /// <summary>
    /// The action runs under the lock for every entry, so it must not add or remove entries.
    /// </summary>
    public void ForEach(Action<KeyValuePair<TKey, TValue>> action) {
      lock (SyncRoot) {
        foreach (var kvp in this._dictionary) {
          action.Invoke(kvp);
        }
      }
    }

    public void Execute(TKey key, Action<TValue> action) {
      lock (SyncRoot) {
        // The indexer takes the lock again; the action runs while this thread still holds it, so
        // no other locked call can change the value during it.
        action(this[key]);
      }
    }

    public T Execute<T>(TKey key, Func<TValue, T> action) {
      lock (SyncRoot) {
        return action(this[key]);
      }
    }

    public IReadOnlyList<TValue> Where(Func<TValue, bool> predicate) {
      lock (SyncRoot) {
        // ToList runs the filter before the lock is released, so the result is a snapshot.
        return _dictionary.Values.Where(predicate).ToList();
      }
    }
  }
}
