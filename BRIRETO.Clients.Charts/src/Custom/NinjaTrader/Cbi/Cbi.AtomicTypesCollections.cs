/*
 * Gives typed access over the inherited untyped NTCollection: the indexer casts stored items to T,
 * FindBy returns the first item a predicate accepts, and NTCollectionT forwards typed calls to
 * List.
 */
using System;
using System.Collections;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
    public class NTCollectionBaseT<T> : NTCollection, IList, ICollection, IEnumerable, ICloneable
    {
        public T this[int index] => (T)List[index];
        
        /// <summary>
        /// Scans in index order; with no match or an empty collection it returns default(T),
        /// indistinguishable from a stored default item.
        /// </summary>
        protected T FindBy(Func<T, bool> comparision)
        {
            for (var i = 0; i < InnerList.Count; i++)
            {
                var instance = this[i];
                if (comparision(instance))
                {
                    return instance;
                }
            }

            return default(T);
        }
    }

    public class NTCollectionT<T> : NTCollectionBaseT<T>
    {
        #region Public methods

        /// <summary>
        /// Virtual, so subclasses may override adding.
        /// </summary>
        public virtual void Add(T value) => List.Add(value);
        public bool Contains(T value) => List.Contains(value);
        public void CopyTo(T[] array, int index) => List.CopyTo(array, index);
        public void Remove(T value) => List.Remove(value);
        public int IndexOf(T value) => List.IndexOf(value);

        #endregion
    }

}
