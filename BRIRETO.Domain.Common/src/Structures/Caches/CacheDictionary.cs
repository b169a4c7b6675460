/*
 * A concurrent key-value cache whose compound operations lock SyncRoot. Lookup, Put, Remove,
 * Extract and Clear go straight to the underlying ConcurrentDictionary without the lock, so each
 * is atomic on its own but not ordered against the locked SafeAction, GetWhere and RemoveIf.
 * Callers that need to get or create an entry and then work on its value use SafeAction, which
 * does both under the lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Collections;
using LanguageExt;

namespace BRIRETO.Domain.Common.Structures.Caches
{
    public class CacheDictionary<TKey, T>
    {
        readonly ConcurrentDictionary<TKey, T> _list = new ConcurrentDictionary<TKey, T>();

        public Option<T> Lookup(TKey key)
        {
            return _list.Lookup(key);
        }

        public bool Contains(TKey key)
        {
            return _list.ContainsKey(key);
        }

        /// <summary>
        /// Get or create: runs action on the stored value, or builds one with newItem, stores it
        /// and runs action on it, all under SyncRoot. If newItem throws, nothing is stored.
        /// </summary>
        public void SafeAction(TKey key, Func<TKey, T> newItem, Action<T> action)
        {
            lock (SyncRoot)
            {
                if (_list.ContainsKey(key))
                {
                    action(_list[key]);
                    return;
                }
                var item = newItem(key);
                _list[key] = item;
                action(item);
            }
        }

        /// <summary>
        /// Runs action only when the key is present; a missing key does nothing.
        /// </summary>
        public void SafeAction(TKey key, Action<T> action)
        {
            lock (SyncRoot)
            {
                if (_list.ContainsKey(key))
                {
                    action(_list[key]);
                }
            }
        }

        public void Put(TKey key, T item)
        {
            _list[key] = item;
        }

        /// <summary>
        /// Returns a snapshot list, so later changes to the cache do not affect it.
        /// </summary>
        public List<T> Get()
        {
            return _list.Values.ToList();
        }

        public List<T> GetWhere(Func<T, bool> predicate)
        {
            lock (SyncRoot)
            {
                var result = new List<T>();
                foreach (var item in _list.Values)
                {
                    if (predicate(item))
                    {
                        result.Add(item);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Enumerates without the lock; ConcurrentDictionary enumeration does not throw on
        /// concurrent changes but may or may not show them.
        /// </summary>
        public void ForEach(Action<KeyValuePair<TKey, T>> action)
        {
            _list.ForEach(action);
        }

        public void Remove(TKey key)
        {
            T old;
            _list.TryRemove(key, out old);
        }

        /// <summary>
        /// Removes by the key that getKey derives from the item, not by comparing values.
        /// </summary>
        public void Remove(T item, Func<T, TKey> getKey)
        {
            T old;
            _list.TryRemove(getKey(item), out old);
        }

        /// <summary>
        /// Remove itmes from cache that match predicate
        /// </summary>
        /// <param name="predicate"> predicate item that match this predicate will be removed</param>
        public void RemoveIf(Func<T, bool> predicate)
        {
            lock (SyncRoot)
            {
                // ConcurrentDictionary allows removal while it is being enumerated, so matching
                // entries are removed in the same pass.
                foreach (var item in _list)
                {
                    if (predicate(item.Value))
                    {
                        T old;
                        _list.TryRemove(item.Key, out old);
                    }
                }
            }
        }

        public void Clear()
        {
            _list.Clear();
        }

        /// <summary>
        /// Removes and returns the value in one atomic step, or gives None when the key is absent.
        /// </summary>
        public Option<T> Extract(TKey key)
        {
            T value;
            if (_list.TryRemove(key, out value))
            {
               return value;
            }
            return Option<T>.None;
        }


        /// <summary>
        /// Shared lock object; ChildCacheDictionary exposes it so callers can group several
        /// operations under it.
        /// </summary>
        public object SyncRoot { get; } = new object();
    }
}
