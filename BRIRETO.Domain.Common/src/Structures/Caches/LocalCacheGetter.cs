/*
 * Implements ICacheGetter by reading only the caches passed in. Each Lookup delegates to
 * LookupLocal, child lookups go to ChildCacheDictionary.LookupChildren, and EnsureFirst does
 * nothing.
 */
using System;
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Domain.Common.Structures.Caches
{
    public class LocalCacheGetter<T> : ICacheGetter<T>
    {
        /// <summary>
        /// Nothing here falls back to another source, so a missing key gives None and loads
        /// nothing.
        /// </summary>
        public Option<T> Lookup(CacheDictionary<int, T> cache, int key)
        {
            return LookupLocal(cache, key);
        }

        public Option<T> LookupLocal(CacheDictionary<int, T> cache, int key)
        {
            return cache.Lookup(key);
        }

        public Option<T> Lookup(CacheDictionary<string, T> cache, string key)
        {
            return LookupLocal(cache, key);
        }

        public Option<T> LookupLocal(CacheDictionary<string, T> cache, string key)
        {
            return cache.Lookup(key);
        }

        /// <summary>
        /// Returns None for a parent with no group and a list in child-ID order otherwise.
        /// </summary>
        public Option<List<TT>> LookupChildren<TT>(ChildCacheDictionary<string, TT> cache, string name)
        {
            return cache.LookupChildren(name);
        }

        public Option<List<TT>> LookupChildren<TT>(ChildCacheDictionary<int, TT> cache, int id)
        {
            return cache.LookupChildren(id);
        }

        /// <summary>
        /// Has no effect for this getter, so callers can call it in every case.
        /// </summary>
        public void EnsureFirst(int id) { }

        /// <summary>
        /// Takes no lock and checks only the given cache's current contents.
        /// </summary>
        public bool Contains(CacheDictionary<string, T> cache, string key)
        {
            return cache.Contains(key);
        }

        /// <summary>
        /// True for every instance of this class.
        /// </summary>
        public bool IsLocal => true;
    }
}
