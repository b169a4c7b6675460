/*
 * Defines entity base classes identified by an int ID or an abstract PrimaryKey, with static
 * helpers that write them into the Cache stores. NamedEntity and NamedEntityEx add a second index
 * by name in Cache<string, T>, and ChildEntity and ChildEntityEx also group items under their
 * parent key in ChildCache or ChildCacheEx. Each subclass hides the base statics with new and
 * first calls the base version, so the ID entry is written before the name or parent entry, and
 * which helpers run depends on the class named at the call.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Domain.Common.Structures.Caches;
using BRIRETO.ProtoSharp;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Domain.Common.Structures.Keys {
    
    public interface IParentKey<out T> {
	T ParentKey{ get; }
    }

    public interface INameKey {
	string Key { get; }
    }

    public abstract class IDEntity {
        [Tag(1)]
        public int ID;

        public override string ToString() {
            // An entity of type Order with ID 7 prints as Order#7.
            return $"{GetType().Name}#{ID}";
        }

        #region IDEntity statics
        /// <summary>
        /// The entry goes to Cache&lt;int, T&gt; for the T inferred at the call, so an item cached
        /// as its subclass type is not found through a base-class type, and the reverse.
        /// </summary>
        public static void CacheItem<T>(T item) where T : IDEntity {
            Cache.Put(item.ID, item);
        }
        public static void DeleteItem<T>(T item) where T : IDEntity {
            Cache<int, T>.Remove(item.ID);
        }
        public static void Clear<T>() where T : IDEntity {
            Cache<int, T>.Clear();
        }
        public static void CacheList<T>(IEnumerable<T> list) where T : IDEntity {
            if (list != null)
                foreach (var item in list)
                    Cache.Put(item.ID, item);
        }

        /// <summary>
        /// Clearing and refilling run under the ID store's lock, which keeps out other holders such
        /// as SafeAction and RemoveIf; a null list leaves the store empty.
        /// </summary>
        public static void ReplaceList<T>(IEnumerable<T> list) where T : IDEntity {
            lock (Cache<int, T>.SyncRoot) {
                Clear<T>();
                if (list != null)
                    foreach (var item in list)
                        Cache.Put(item.ID, item);
            }
        }
        #endregion

        /// <summary>
        /// Both comparers look only at ID, so two distinct objects with equal IDs sort together and
        /// count as equal.
        /// </summary>
        public static readonly IComparer<IDEntity> Comparer = new IDComparer();
        class IDComparer : IComparer<IDEntity> {
            public int Compare(IDEntity x, IDEntity y) {
                return x.ID.CompareTo(y.ID);
            }
        }
        public class EqualityComparer : IEqualityComparer<IDEntity> {
            public bool Equals(IDEntity x, IDEntity y) {
                return x.ID == y.ID;
            }

            public int GetHashCode(IDEntity obj) {
                return obj.ID.GetHashCode();
            }
        }
    }

    public abstract class IDEntityEx {
        public abstract int PrimaryKey { get; }

        public override string ToString() {
            return $"{GetType().Name}#{PrimaryKey}";
        }
        public static void CacheItem<T>(T item) where T : IDEntityEx {
	        Cache.Put(item.PrimaryKey, item);
        }
        public static void DeleteItem<T>(T item) where T : IDEntityEx {
            Cache<int, T>.Remove(item.PrimaryKey);
        }

        public static void CacheList<T>(IEnumerable<T> list) where T : IDEntityEx {
            if (list != null)
                foreach (var item in list)
                    CacheItem(item);
        }
    }

    public abstract class IDEntityEx<TKey>
    {
        public abstract TKey PrimaryKey { get; }

        public override string ToString()
        {
            return $"{GetType().Name}#{PrimaryKey}";
        }
        public static void CacheItem<T>(T item) where T : IDEntityEx<TKey>
        {
            Cache.Put(item.PrimaryKey, item);
        }
        public static void DeleteItem<T>(T item) where T : IDEntityEx<TKey>
        {
            Cache<TKey, T>.Remove(item.PrimaryKey);
        }
        /// <summary>
        /// Clearing first leaves the store holding exactly the given items; a null list leaves it
        /// empty.
        /// </summary>
        public static void ResetList<T>(IEnumerable<T> list) where T : IDEntityEx<TKey>
        {
            Cache<TKey, T>.Clear();
            CacheList(list);
        }

        public static void CacheList<T>(IEnumerable<T> list) where T : IDEntityEx<TKey>
        {
            if (list != null)
                foreach (var item in list)
                    CacheItem(item);
        }
    }
    public abstract class NamedEntity : IDEntity {
        [Tag(2)]
        public string Name;

        /// <summary>
        /// For ID 7 and Name "Main" this gives 7:Main.
        /// </summary>
        public override string ToString() {
            return $"{ID}:{Name}";
        }

        #region NamedEntity statics
        public static new void CacheItem<T>(T item) where T : NamedEntity {
            IDEntity.CacheItem(item);
            Cache.Put(item.Name, item);
        }
        /// <summary>
        /// The name entry is removed by the Name the item has now, so an item renamed after caching
        /// keeps its old name entry.
        /// </summary>
        public static new void DeleteItem<T>(T item) where T : NamedEntity {
            IDEntity.DeleteItem(item);
            Cache<string, T>.Remove(item.Name);
        }
        /// <summary>
        /// Writes all ID entries first, then all name entries; two items with the same Name leave
        /// only the later one in the name store.
        /// </summary>
        public static void CacheList<T>(IEnumerable<T> list) where T : NamedEntity {
            IDEntity.CacheList(list);
            if (list != null)
                foreach (var item in list)
                    Cache.Put(item.Name, item);
        }
        public static new void Clear<T>() where T : NamedEntity {
            IDEntity.Clear<T>();
            Cache<string, T>.Clear();
        }
        #endregion
        /// <summary>
        /// Locks the name store's SyncRoot; within this class Clear and CacheItem resolve to the
        /// NamedEntity versions, so both stores are emptied and refilled.
        /// </summary>
        public static void ReplaceList<T>(IEnumerable<T> list) where T : NamedEntity {
            lock (Cache<string, T>.SyncRoot) {
                Clear<T>();
                if (list != null)
                    foreach (var item in list)
                        CacheItem(item);
            }
        }
    }
    public abstract class NamedEntityEx : IDEntity, INameKey
    {
        /// <summary>
        /// Computed by the subclass and used as the name-store key; DeleteItem removes by the value
        /// it returns at that time.
        /// </summary>
        public abstract string Key { get; }

        public override string ToString()
        {
            return $"{ID}:{Key}";
        }
        #region NamedEntity statics
        public static new void CacheItem<T>(T item) where T : NamedEntityEx
        {
            IDEntity.CacheItem(item);
            Cache.Put(item.Key, item);
        }
        public static new void DeleteItem<T>(T item) where T : NamedEntityEx
        {
            IDEntity.DeleteItem(item);
            Cache<string, T>.Remove(item.Key);
        }
        public static void CacheList<T>(IEnumerable<T> list) where T : NamedEntityEx
        {
            IDEntity.CacheList(list);
            if (list != null)
                foreach (var item in list)
                    Cache.Put(item.Key, item);
        }
        #endregion
    }

    public abstract class ChildEntity<TParentKey> : IDEntity, IParentKey<TParentKey> {
        public abstract TParentKey  ParentKey { get; }

        #region ChildEntity statics
        /// <summary>
        /// The item lands in the flat ID store and in its parent's group, so it is reachable by ID
        /// and through GetChildren of its ParentKey.
        /// </summary>
        public static new void CacheItem<T>(T item) where T : ChildEntity<TParentKey> {
            IDEntity.CacheItem(item);
            ChildCache<TParentKey, T>.Put(item);
        }
        public static new void DeleteItem<T>(T item) where T : ChildEntity<TParentKey> {
            IDEntity.DeleteItem(item);
            ChildCache<TParentKey, T>.Remove(item);
        }
        public static new void Clear<T>() where T : ChildEntity<TParentKey> {
            IDEntity.Clear<T>();
            ChildCache<TParentKey, T>.Clear();
        }
        public static void CacheList<T>(IEnumerable<T> list) where T : ChildEntity<TParentKey> {
            if (list != null)
                foreach (var item in list)
                    CacheItem(item);
        }

        /// <summary>
        /// A null list changes nothing, unlike IDEntity.ReplaceList; otherwise the ID store is
        /// replaced first, then every parent group is dropped and rebuilt under the child store's
        /// lock, so the list is enumerated twice.
        /// </summary>
        public static new void ReplaceList<T>(IEnumerable<T> list) where T : ChildEntity<TParentKey> {
            if (list != null) {
                IDEntity.ReplaceList(list);
                lock (ChildCache<TParentKey, T>.GetSyncRoot()) {
                    ChildCache<TParentKey, T>.Clear();
                    foreach (var item in list)
                        ChildCache<TParentKey, T>.Put(item);
                }
            }
        }
        #endregion
    }

    public abstract class ChildEntityEx<TParentKey> : IDEntityEx, IParentKey<TParentKey>
    {
        public abstract TParentKey ParentKey { get; }

        #region ChildEntity statics
        /// <summary>
        /// Writes to IDEntityEx's int store under PrimaryKey and to ChildCacheEx, which also keys
        /// children by PrimaryKey.
        /// </summary>
        public static new void CacheItem<T>(T item) where T : ChildEntityEx<TParentKey>
        {
            IDEntityEx.CacheItem(item);
            ChildCacheEx<TParentKey, T>.Put(item);
        }
        public static new void DeleteItem<T>(T item) where T : ChildEntityEx<TParentKey>
        {
            IDEntityEx.DeleteItem(item);
            ChildCacheEx<TParentKey, T>.Remove(item);
        }
        public static void CacheList<T>(IEnumerable<T> list) where T : ChildEntityEx<TParentKey>
        {
            if (list != null)
                foreach (var item in list)
                    CacheItem(item);
        }
        #endregion
    }
    /// <summary>
    /// Children grouped under an int parent key, read by LocalCache.GetChildren(int) and
    /// TryGetChildren.
    /// </summary>
    public abstract class IDChildEntity : ChildEntity<int> {
    }
    public abstract class IDChildEntityEx : ChildEntityEx<int>
    {
    }
    /// <summary>
    /// Children grouped under a string parent key, read by LocalCache.GetChildren(string).
    /// </summary>
    public abstract class NameChildEntity : ChildEntity<string> {
    }
}
