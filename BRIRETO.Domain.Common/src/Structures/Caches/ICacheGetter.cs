/*
 * Abstracts how items are fetched from CacheDictionary and ChildCacheDictionary instances: Lookup
 * and LookupLocal for int and string keys, lookups of child lists, a Contains check and an
 * EnsureFirst hook. LocalCacheGetter returns true from IsLocal.
 */
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Domain.Common.Structures.Caches
{
    public interface ICacheGetter<T>
    {
        Option<T> Lookup(CacheDictionary<int, T> cache, int key);
        Option<T> LookupLocal(CacheDictionary<int, T> cache, int key);
        Option<T> Lookup(CacheDictionary<string, T> cache, string key);
        Option<T> LookupLocal(CacheDictionary<string, T> cache, string key);

        Option<List<TT>> LookupChildren<TT>(ChildCacheDictionary<string, TT> cache, string name);
        Option<List<TT>> LookupChildren<TT>(ChildCacheDictionary<int, TT> cache, int id);
        void EnsureFirst(int id);

        bool Contains(CacheDictionary<string, T> cache, string key);

        bool IsLocal { get; }
    }
}
