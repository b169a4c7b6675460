/*
 * Locked Dictionary-backed SafeDictionary meeting IBaseDictionary, where Values is a list copied
 * under the lock.
 */
using System.Collections.Generic;

namespace BRIRETO.Collections.Dictionaries {
  public class SafeBaseDictionary<TKey, TValue> : SafeDictionary<TKey, TValue, Dictionary<TKey, TValue>>,
    IBaseDictionary<TKey, TValue> {
    public new List<TValue> Values => CopyValues;
  }
}
