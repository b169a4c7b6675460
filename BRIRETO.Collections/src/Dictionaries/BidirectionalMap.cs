/*
 * Keeps two dictionaries, _right from left to right values and _left from right values back to
 * left, so either side can be looked up. Every member takes the lock on SyncRoot, and writes go
 * through the indexer setter, which updates both maps in one step. Keys, Values and enumeration
 * hand out lists copied under the lock, so callers can iterate them without holding it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Collections.Dictionaries {
  public class BidirectionalMap<TLeft, TRight>
    : IDictionary<TLeft, TRight> {
    public TRight this[TLeft left] {
      get {
        lock(SyncRoot) return this._right[left];
      }
      // Writes both directions under a single lock so no reader sees one map updated without the
      // other; both Add overloads and TryAdd route through here.
      set{
        lock(SyncRoot) {
          TRight oldRight;
          if(this._right.TryGetValue(left, out oldRight)) this._left.Remove(oldRight);
          TLeft oldLeft;
          if(this._left.TryGetValue(value, out oldLeft)) this._right.Remove(oldLeft);
          this._right[left] = value;
          this._left[value] = left;
        }
      }
    }

    public Option<TLeft> Lookup(TRight right) {
      lock(SyncRoot) {
        return this._left.Lookup(right);
      }
    }

    public Option<TRight> Lookup(TLeft left) {
      lock(SyncRoot) {
        return this._right.Lookup(left);
      }
    }

    /// <summary>
    /// Returns the existing pair that blocks the add: the stored pair for key if key is present,
    /// otherwise the pair already holding value. When neither exists it stores the pair and returns
    /// a default KeyValuePair. Example: with (1,"a") stored, TryAdd(2,"a") changes nothing and
    /// returns (1,"a").
    /// </summary>
    public KeyValuePair<TLeft, TRight> TryAdd(TLeft key, TRight value) {
      lock(SyncRoot) {
        TRight t;
        if(this._right.TryGetValue(key, out t)) return new KeyValuePair<TLeft, TRight>(key, t);
        TLeft l;
        if(this._left.TryGetValue(value, out l)) return new KeyValuePair<TLeft, TRight>(l, value);
        this[key] = value;
        return new KeyValuePair<TLeft, TRight>();
      }
    }

    public bool ContainsValue(TRight right) {
      lock(SyncRoot) {
        return this._left.ContainsKey(right);
      }
    }

    /// <summary>
    /// Matches are copied to a list first because removing while enumerating _right would break the
    /// enumeration. Remove takes the same lock again, which the same thread may do. The result
    /// holds the removed values in enumeration order.
    /// </summary>
    public IEnumerable<TRight> ExtractValuesIf(Func<KeyValuePair<TLeft, TRight>, bool> predicate) {
      lock(SyncRoot) {
        var temp = (from kvp in this._right where predicate(kvp) select kvp).ToList();
        var result = (from kvp in temp select kvp.Value).ToList();
        foreach(var k in from kvp in temp select kvp.Key) {
          this.Remove(k);
        }
        return result;
      }
    }

    public void Add(TLeft left, TRight right) {
      this[left] = right;
    }

    public bool ContainsKey(TLeft left) {
      lock(SyncRoot) {
        return this._right.ContainsKey(left);
      }
    }

    public ICollection<TLeft> Keys {
      get { lock(SyncRoot) return new List<TLeft>(this._right.Keys); }
    }

    /// <summary>
    /// Drops the reverse entry for the stored value first, then the forward entry; when key is
    /// absent nothing changes and false is returned.
    /// </summary>
    public bool Remove(TLeft key) {
      lock(SyncRoot) {
        this._right.Lookup(key).IfSome(v => this._left.Remove(v));
        return this._right.Remove(key);
      }
    }

    public bool TryGetValue(TLeft left, out TRight right) {
      lock(SyncRoot) {
        return this._right.TryGetValue(left, out right);
      }
    }

    public ICollection<TRight> Values {
      get { lock(SyncRoot) return new List<TRight>(this._right.Values); }
    }

    public void Add(KeyValuePair<TLeft, TRight> item) {
      this[item.Key] = item.Value;
    }

    /// <summary>
    /// Only the key is checked; item.Value is not compared with the stored value.
    /// </summary>
    public bool Contains(KeyValuePair<TLeft, TRight> item) {
      return ContainsKey(item.Key);
    }

    public void Clear() {
      lock(SyncRoot) {
        this._right.Clear();
        this._left.Clear();
      }
    }

    public void CopyTo(KeyValuePair<TLeft, TRight>[] array, int arrayIndex) {
      lock(SyncRoot) {
        foreach(var key in this._right.Keys) {
          array[arrayIndex++] = new KeyValuePair<TLeft, TRight>(key, this._right[key]);
        }
      }
    }

    public int Count {
      get { lock(SyncRoot) return this._right.Count; }
    }

    public object SyncRoot { get; } = new object();

    public bool IsReadOnly => false;

    public bool Remove(KeyValuePair<TLeft, TRight> item) {
      return Remove(item.Key);
    }

    public IEnumerator<KeyValuePair<TLeft, TRight>> GetEnumerator() {
      lock(SyncRoot) {
        return new List<KeyValuePair<TLeft, TRight>>(this._right).GetEnumerator();
      }
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
      return GetEnumerator();
    }
    private readonly Dictionary<TLeft, TRight> _right = new Dictionary<TLeft, TRight>();
    private readonly Dictionary<TRight, TLeft> _left = new Dictionary<TRight, TLeft>();
  }
}
