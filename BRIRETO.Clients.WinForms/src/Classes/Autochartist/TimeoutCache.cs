using System;
using BRIRETO.Domain.Common.Structures.Caches;

namespace BRIRETO.Clients.WinForms.Classes.Autochartist
{
    /// <summary>
    /// Represents a simple thread-safe cache with item time out gurantee
    /// </summary>
    /// <typeparam name="TKey">Cache key item type</typeparam>
    /// <typeparam name="T">Cache item type</typeparam>
    public class TimeoutCache<TKey, T> where T : class
    {
        readonly CacheDictionary<TKey, CacheItem<T>> _cache = new CacheDictionary<TKey, CacheItem<T>>();

        public TimeoutCache(TimeSpan timeout)
        {
            Timeout = timeout;
        }

        /// <summary>
        /// Get cache items time out
        /// </summary>
        public TimeSpan Timeout { get; }

        /// <summary>
        /// Put an item into cache
        /// </summary>
        /// <param name="key">Item key</param>
        /// <param name="item">Item</param>
        public void Put(TKey key, T item)
        {
            _cache.Put(key, new CacheItem<T>(item));
        }

        /// <summary>
        /// Get cached item
        /// Returns null if item is not exists or alerady timed out by cache time out
        /// </summary>
        /// <param name="key">Item key</param>
        /// <returns>Item</returns>
        public T Get(TKey key)
        {
            return ValidateTimeout(key);
        }

        /// <summary>
        /// Check if cache contains an item and it is not timed out
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Contains(TKey key)
        {
            return ValidateTimeout(key) != null;
        }

        /// <summary>
        /// Remove item from the cache
        /// </summary>
        /// <param name="key">Item key to remove</param>
        public void Remove(TKey key)
        {
            _cache.Remove(key);
        }

        /// <summary>
        /// Clear all cache items
        /// </summary>
        public void Clear()
        {
            _cache.RemoveIf(i => true);
        }

        /// <summary>
        /// Validate item timeout
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        T ValidateTimeout(TKey key)
        {
            T item = null;
            _cache.SafeAction(key, i => 
            {
                if (Timeout > TimeSpan.Zero && (DateTime.Now - i.TimeStamp) > Timeout)
                {
                    _cache.Remove(key);
                    return;
                }
                item = i.Value;
            });

            return item;
        }

        /// <summary>
        /// Represents cache item
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        internal class CacheItem<TItem>
        {
            public CacheItem(TItem value)
            {
                TimeStamp = DateTime.Now;
                Value = value;
            }

            /// <summary>
            /// Item time stamp
            /// </summary>
            public DateTime TimeStamp { get; }

            /// <summary>
            /// Item value
            /// </summary>
            public TItem Value { get; }
        }
    }
}
