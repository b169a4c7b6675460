/*
 * Keeps four maps in step: the values by each key, plus two key-to-key links that let Set find and
 * drop a stale secondary key. Values and Count read the primary map alone.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Domain.Common;
using LanguageExt;

namespace BRIRETO.Api.Impl.Utils.Structures
{
    /// <summary>
    /// Non-Thread Safe Double Keyed Dictionary supporting:
    /// - Constant time add, remove, and update
    /// - Constant time access (lookup) using either key
    /// - Enumerator returning the values of the dictionary in arbitrary order.
    /// </summary>
    internal class DoubleKeyedDictionary<TPrimaryKey, TSecondaryKey, TValue> : IDoubleKeyedDictionary<TPrimaryKey, TSecondaryKey, TValue>
    {
        private readonly IDictionary<TPrimaryKey, TValue> _primaryMap = new Dictionary<TPrimaryKey, TValue>();
        private readonly IDictionary<TSecondaryKey, TValue> _secondaryMap = new Dictionary<TSecondaryKey, TValue>();
        private readonly IDictionary<TPrimaryKey, TSecondaryKey> _primaryToSecondary = new Dictionary<TPrimaryKey, TSecondaryKey>();
        private readonly IDictionary<TSecondaryKey, TPrimaryKey> _secondaryToPrimary = new Dictionary<TSecondaryKey, TPrimaryKey>();

        public IEnumerable<TValue> Values => _primaryMap.Values;
        public int Count => _primaryMap.Count;

        /// <summary>
        /// Lookup returns None for an absent key instead of throwing.
        /// </summary>
        public Option<TValue> Get(TPrimaryKey key)
        {
            return _primaryMap.Lookup(key);
        }

        public Option<TValue> Get(TSecondaryKey key)
        {
            return _secondaryMap.Lookup(key);
        }

        /// <summary>
        /// Set replaces an existing entry. If the primary key already owned a secondary key, that
        /// old secondary entry and its back link are removed first. Example: Set(1, "a", x)
        /// followed by Set(1, "b", y) leaves only "b" mapping to y. The owner check keeps an old
        /// secondary key that now belongs to a different primary key.
        /// </summary>
        public void Set(TPrimaryKey primaryKey, TSecondaryKey secondaryKey, TValue value)
        {
            if (_primaryToSecondary.TryGetValue(primaryKey, out var oldSecondaryKey)
                && _secondaryToPrimary.TryGetValue(oldSecondaryKey, out var owner) && Equals(owner, primaryKey))
            {
                _secondaryMap.Remove(oldSecondaryKey);
                _secondaryToPrimary.Remove(oldSecondaryKey);
            }

            _primaryMap[primaryKey] = value;
            _secondaryMap[secondaryKey] = value;
            _primaryToSecondary[primaryKey] = secondaryKey;
            _secondaryToPrimary[secondaryKey] = primaryKey;
        }

        /// <summary>
        /// Add rejects reuse of either key with InvalidOperationException. The check runs before
        /// any map is touched, so a failed Add leaves all four maps unchanged.
        /// </summary>
        public void Add(TPrimaryKey primaryKey, TSecondaryKey secondaryKey, TValue value)
        {
            if (_primaryMap.ContainsKey(primaryKey) || _secondaryMap.ContainsKey(secondaryKey))
            {
                throw new InvalidOperationException(
                    $"Value already exists. Primary key:{primaryKey} SecondaryKey:{secondaryKey} Value:{value}");
            }

            _primaryMap.Add(primaryKey, value);
            _secondaryMap.Add(secondaryKey, value);
            _primaryToSecondary[primaryKey] = secondaryKey;
            _secondaryToPrimary[secondaryKey] = primaryKey;
        }

        /// <summary>
        /// Each key is removed independently, and keys that are absent are ignored. The caller must
        /// pass a pair that belongs together.
        /// </summary>
        public void Remove(TPrimaryKey primaryKey, TSecondaryKey secondaryKey)
        {
            _primaryMap.Remove(primaryKey);
            _secondaryMap.Remove(secondaryKey);
            _primaryToSecondary.Remove(primaryKey);
            _secondaryToPrimary.Remove(secondaryKey);
        }

        public bool ContainsKey(TPrimaryKey id)
        {
            return _primaryMap.ContainsKey(id);
        }

        public void Clear()
        {
            _primaryMap.Clear();
            _secondaryMap.Clear();
            _primaryToSecondary.Clear();
            _secondaryToPrimary.Clear();
        }
    }
}
