/*
 * Subclasses Dictionary and hides Keys and Values with properties that build a fresh List snapshot
 * on every access.
 */
using System.Collections.Generic;

namespace BRIRETO.Collections.Dictionaries
{
    public class BaseDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IBaseDictionary<TKey, TValue>
    {
        public new List<TKey> Keys => new List<TKey>(base.Keys);
        public new List<TValue> Values => new List<TValue>(base.Values);
    }
}
