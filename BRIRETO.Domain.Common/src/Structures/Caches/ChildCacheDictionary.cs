/*
 * Groups child items under their parent key. Each group is a SortedList keyed by the child's int
 * ID, so children come back in ID order. Every change to a group goes through
 * CacheDictionary.SafeAction and so runs under the inner cache's SyncRoot, which callers can also
 * take through GetSyncRoot. The constructor's two functions derive an item's parent key and its
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Collections;
using LanguageExt;

namespace BRIRETO.Domain.Common.Structures.Caches
{
    public class ChildCacheDictionary<TParentKey, T>
    {
        private readonly Func<T, int> _getID;
        private readonly Func<T, TParentKey> _getParentKey;

        private readonly CacheDictionary<TParentKey, SortedList<int, T>> _cache = new CacheDictionary<TParentKey, SortedList<int, T>>();
        
        public ChildCacheDictionary(Func<T, TParentKey> getParentKey, Func<T, int> getID)
        {
            _getID = getID;
            _getParentKey = getParentKey;
        }

        public void Put(T item)
        {
            // Creates the group on first use and overwrites any child with the same ID, so putting
            // an item again replaces it.
            _cache.SafeAction(_getParentKey(item), _ => new SortedList<int, T>(), list => { list[_getID(item)] = item; });
        }

        /// <summary>
        /// Copies the group's values in ID order. A parent with no group gives None, while a group
        /// emptied by removals gives an empty list.
        /// </summary>
        public Option<List<T>> LookupChildren(TParentKey key)
        {
            List<T> result = null;
            _cache.SafeAction(key, list =>
            {
                result = list.Values.ToList();
            });
            if (result == null)
            {
                return Option<List<T>>.None;
            }
            return result.AsOption();
        }

        public void SafeAction(TParentKey key, Action<SortedList<int, T>> action)
        {
            _cache.SafeAction(key, _ => new SortedList<int, T>(), action);
        }

        /// <summary>
        /// Removing a child of an unknown parent creates an empty group for that parent, which
        /// LookupChildren then reports as an empty list instead of None.
        /// </summary>
        public void RemoveChild(T item)
        {
            _cache.SafeAction(_getParentKey(item), _ => new SortedList<int, T>(),
                list =>
                {
                    list.Remove(_getID(item));                    
                });
        }

        public void RemoveParent(TParentKey key)
        {
            _cache.Remove(key);
        }

        public void Clear()
        {
            _cache.Clear();
        }

        public object GetSyncRoot()
        {
            return _cache.SyncRoot;
        }

        /// <summary>
        /// Flattens the children of every group and filters them while holding the lock.
        /// </summary>
        public List<T> GetWhere(Func<T, bool> predicate)
        {
            lock (GetSyncRoot())
            {
                return _cache.Get().SelectMany(parent => parent.Values).Where(predicate).ToList();
            }
        }

        /// <summary>
        /// Removes each of the parent's children from a second cache keyed by child ID, then drops
        /// the group. Holding the lock makes both steps one unit for other callers that lock. The
        /// SafeAction inside LookupChildren takes the same lock again, which Monitor allows on the
        /// same thread.
        /// </summary>
        public void DeleteChildren(CacheDictionary<int, T> parentCache, TParentKey parentKey)
        {
            lock (GetSyncRoot())
            {
                foreach (var child in LookupChildren(parentKey).EmptyIfNone())
                {
                    parentCache.Remove(_getID(child));
                }
                RemoveParent(parentKey);
            }
        }
    }
}
