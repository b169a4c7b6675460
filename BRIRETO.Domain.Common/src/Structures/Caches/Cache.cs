/*
 * Keeps in-memory stores of entities in static generic classes, one ConcurrentDictionary per key
 * type and entity type, so Cache<int, T> and Cache<string, T> hold separate ID and name indexes of
 * the same T. The non-generic Cache facade sends reads through CacheGetter<T>.Impl, which by
 * default is a LocalCache<T> reading those stores, while writes go straight to Cache<TKey, T>.
 * ChildCache groups entities under a parent key as SortedLists ordered by ID, built and changed
 * inside SafeAction under the store's lock.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Collections.Dictionaries;
using BRIRETO.Domain.Common.Structures.Keys;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Domain.Common.Structures.Caches {
    public static class Cache
    {
        public static bool CQGSymbolCaching = false;
        public static T Get<T>(int key) {
            return CacheGetter<T>.Impl.Get(key);
        }
        /// <summary>
        /// Unlike Get, a missing entry is an error, reported with the type name and the key.
        /// </summary>
        public static T GetExisting<T>(int key)
        {
            var t = Get<T>(key);
            if(t == null)
                throw new CacheException("{0} #{1} not found", typeof (T).Name, key);
            return t;
        }
        public static T Get<T>(string key) {
            return CacheGetter<T>.Impl.Get(key);
        }

        public static Option<T> Lookup<T>(int key) {
            return CacheGetter<T>.Impl.Lookup(key);
        }
        public static Option<T> Lookup<T>(string key) {
            return CacheGetter<T>.Impl.Lookup(key);
        }

        /// <summary>
        /// Tries the name store first and falls back to the ID store only when the text parses as
        /// an int: Find&lt;T&gt;("42") returns the item cached under ID 42 if nothing is named
        /// "42"; a null key returns default without any lookup.
        /// </summary>
        public static T Find<T>(string key) {
            if (key == null)
                return default (T);
            var item = Get<T>(key);
            if (item == null) {
                int ikey;
                if(int.TryParse(key, out ikey))
                    item = Get<T>(ikey);
            }
            return item;
        }
        public static bool Contains<T>(string key) {
            return CacheGetter<T>.Impl.Contains(key);
        }
        /// <summary>
        /// Each item is stored under the int its getID returns, so two items with the same ID leave
        /// only the later one; a null list does nothing.
        /// </summary>
        public static void Put<T>(IEnumerable<T> list, Func<T, int> getID) {
            if (list != null)
                foreach (var item in list)
                    Cache<int, T>.Put(getID(item), item);
        }
        public static void Put<TKey, T>(TKey key, T item) {
            Cache<TKey, T>.Put(key, item);
        }
        public static void Remove<TKey, T>(TKey key, T item) {
            Cache<TKey, T>.Remove(key);
        }
        public static List<T> GetFilteredList<T>(Predicate<T> predicate) {
            return CacheGetter<T>.Impl.GetFilteredList(predicate);
        }

        public static List<T> GetList<T>() {
            return CacheGetter<T>.Impl.GetList();
        }

        public static List<T> GetNamedList<T>() {
            return CacheGetter<T>.Impl.GetNamedList();
        }
    }

    /// <summary>
    /// Each closed pair of TKey and T gets its own dictionary and lock; _syncRoot is held by
    /// SafeAction, GetFilteredList and RemoveIf, while Put, Remove, Lookup and Clear use the
    /// concurrent dictionary without it.
    /// </summary>
    public static class Cache <TKey, T> {
        static readonly ConcurrentDictionary<TKey, T> _list = new ConcurrentDictionary<TKey, T>();
        static readonly object _syncRoot = new object();

        public static Option<T> Lookup(TKey key) { return _list.Lookup(key); }
        /// <summary>
        /// A missing key yields the default of T (null for reference types) rather than an
        /// exception, which GetExisting tests for.
        /// </summary>
        public static T Get(TKey key) { return Lookup(key).ValueUnsafe(); }

        public static bool Contains(TKey key) { return _list.ContainsKey(key); }

        /// <summary>
        /// The lock makes the check and the insert of newitem(key) one step, so callers racing on a
        /// new key share one created value, and the action runs while the lock is still held.
        /// </summary>
        public static void SafeAction(TKey key, Func<TKey, T> newitem, Action<T> action) {
            lock (_syncRoot) {
                if (_list.ContainsKey(key))
                    action(_list[key]);
                else
                    action(_list[key] = newitem(key));
            }
        }
        /// <summary>
        /// Never creates: for an absent key the action is not called, which TryGetChildren relies
        /// on to report a missing parent.
        /// </summary>
        public static void SafeAction(TKey key , Action<T> action) {
            lock (_syncRoot) {
                if (_list.ContainsKey(key))
                    action(_list[key]);
            }
        }

        public static void Put(TKey Key, T item) {
            _list[Key] = item;
        }

        public static List<T> GetList() { return _list.Values.ToList(); }

		public static List<T> GetFilteredList(Predicate<T> predicate) {
			lock (_syncRoot){
				var retList = new List<T>();
				foreach (var item in _list.Values)
					if (predicate(item))
						retList.Add(item);
				return retList;
			}
		}
		public static void ForEach(Action<KeyValuePair<TKey, T>> action) {
			_list.ForEach(action);
		}

		public static object SyncRoot { get { return _syncRoot; } }

        public static void Remove(TKey key) { T item; _list.TryRemove(key, out item); }

        /// <summary>
        /// Removing while enumerating is allowed here because a ConcurrentDictionary enumerator
        /// does not fail when entries change.
        /// </summary>
        public static void RemoveIf(Predicate<T> pred) {
            lock (_syncRoot)
                foreach (var item in _list) {
                    if (pred(item.Value)) {
                        T it;
                        _list.TryRemove(item.Key, out it);
                    }
                }
        }

        internal static void Clear() { _list.Clear(); }
    }

    public static class CacheGetter<T> {
        /// <summary>
        /// Public and writable, so another IStaticCacheGetter can be swapped in per entity type;
        /// Cache routes its reads through it, but Cache.Put does not.
        /// </summary>
        public static IStaticCacheGetter<T> Impl = new LocalCache<T>();
    }

    /// <summary>
    /// Each parent key maps to a SortedList keyed by child ID, so children come back ordered by ID
    /// and a child put twice with the same ID replaces the earlier one.
    /// </summary>
    public static class ChildCache<TParentKey, T> where  T : IDEntity, IParentKey<TParentKey> {
        public static void Put(T item) {
            SafeAction(item.ParentKey, list => list[item.ID] = item);
        }
        /// <summary>
        /// Uses the creating SafeAction, so an unknown parent gets an empty group stored for it and
        /// an empty list comes back, never null; the list is a copy taken under the lock.
        /// </summary>
        public static List<T>GetChildren(TParentKey key) {
            List<T> rlist = null;
            SafeAction(key, list => rlist = new List<T>(list.Values));
            return rlist;
        }
	    /// <summary>
	    /// Adds no group: for an unknown parent the action never runs, rlist stays null and the
	    /// method returns false.
	    /// </summary>
	    public static bool TryGetChildren(TParentKey key, out List<T> children) 
		{
			List<T> rlist = null;
			Cache<TParentKey, SortedList<int, T>>.SafeAction(key, list => rlist = new List<T>(list.Values));
			children = rlist;
			return children != null;
		}

		public static void SafeAction(TParentKey Key, Action<SortedList<int, T>> action) {
            Cache<TParentKey, SortedList<int, T>>.SafeAction(Key, nlist => new SortedList<int, T>(), action);
        }
        public static void Remove(T item) {
            SafeAction(item.ParentKey, list => list.Remove(item.ID));
        }

        public static void RemoveAll(TParentKey key) {
            Cache<TParentKey, SortedList<int, T>>.Remove(key);
        }

        public static void Clear() {
            Cache<TParentKey, SortedList<int, T>>.Clear();
        }

        public static object GetSyncRoot() { return Cache<TParentKey, SortedList<int, T>>.SyncRoot;}

		/// <summary>
		/// Holds the shared lock for the whole scan so SafeAction cannot change a group while it is
		/// read.
		/// </summary>
		public static List<T> GetFilteredList(Predicate<T> predicate)
		{
			lock (GetSyncRoot())
			{
				var retList = new List<T>();
				foreach( var list in Cache<TParentKey, SortedList<int, T>>.GetList())
					foreach (var item in list.Values)
						if (predicate(item))
							retList.Add(item);
				return retList;
			}
		}
	}

    /// <summary>
    /// Same grouping as ChildCache, but children are keyed by PrimaryKey instead of ID.
    /// </summary>
    public static class ChildCacheEx<TParentKey, T> where T : IDEntityEx, IParentKey<TParentKey>
    {
        public static void Put(T item)
        {
            SafeAction(item.ParentKey, list => list[item.PrimaryKey] = item);
        }
        public static List<T> GetChildren(TParentKey key)
        {
            List<T> rlist = null;
            SafeAction(key, list => rlist = new List<T>(list.Values));
            return rlist;
        }

        public static void SafeAction(TParentKey Key, Action<SortedList<int, T>> action)
        {
            Cache<TParentKey, SortedList<int, T>>.SafeAction(Key, nlist => new SortedList<int, T>(), action);
        }
        public static void Remove(T item)
        {
            SafeAction(item.ParentKey, list => list.Remove(item.PrimaryKey));
        }

        public static void RemoveAll(TParentKey key)
        {
            Cache<TParentKey, SortedList<int, T>>.Remove(key);
        }
    }
    /// <summary>
    /// Int keys read the ID store and string keys the name store; GetList and GetFilteredList cover
    /// only the ID store, GetNamedList only the name store.
    /// </summary>
    public class LocalCache<T> : IStaticCacheGetter<T> {
        public LocalCache<T> Local {
            get{ return this; }
        }

        public Option<T> Lookup (string key) { return Cache<string, T>.Lookup(key); }
        public Option<T> Lookup (int key) { return Cache<int, T>.Lookup(key); }
        public T Get(int key) { return Cache<int, T>.Get(key); }
        public T Get(string key) { return Cache<string, T>.Get(key); }

        public List<TT> GetChildren<TT>(string name) where TT : NameChildEntity, T {
            return ChildCache<string, TT>.GetChildren(name);
        }
        public List<TT> GetChildren<TT>(int ID) where TT : IDChildEntity, T {
            return ChildCache<int, TT>.GetChildren(ID);
        }

	    public bool TryGetChildren<TT>(int ID, out List<TT> children) where TT : IDChildEntity, T {
			return ChildCache<int, TT>.TryGetChildren(ID, out children);
	    }

	    public void EnsureFirst(int ID) { }

        public bool Contains(string key) { return Cache<string, T>.Contains(key); }

        public List<T> GetList() { return Cache<int, T>.GetList(); }

        public List<T> GetNamedList() {
            return Cache<string, T>.GetList();
        }

        public List<T> GetFilteredList(Predicate<T> predicate) {
            return Cache<int, T>.GetFilteredList(predicate);
        }
    }
    
}
