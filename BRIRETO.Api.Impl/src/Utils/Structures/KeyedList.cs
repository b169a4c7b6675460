/*
 * A keyed collection whose Dictionary is the store of record. A sorted view, a SortedList ordered
 * by the comparer, is built lazily from it when Keys, Values, Pairs or enumeration first need it.
 * Writes go to the dictionary first and patch the view only when it exists and no enumerator is
 * open. Otherwise the view is dropped and rebuilt on the next access, so open enumerators keep
 * iterating an unchanged list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LanguageExt;

namespace BRIRETO.Api.Impl.Utils.Structures
{
    [ComVisible(false)]
    internal class KeyedList<TKey, T> : IEnumerable<T>
    {
        protected SortedList<TKey, T> List
        {
            // Rebuilding copies and sorts every entry of Dictionary, so a dropped view makes the
            // next sorted read pay that full cost.
            get { return _list ?? (_list = new SortedList<TKey, T>(Dictionary, _comparer)); }
        }

        public IEnumerable<KeyValuePair<TKey, T>> Pairs
        {
            get { return List; }
        }


        protected Dictionary<TKey, T> Dictionary = new Dictionary<TKey, T>();

        private readonly object _enumeratorSync = new object();

        private readonly IComparer<TKey> _comparer;
        private SortedList<TKey, T> _list;
        /// <summary>
        /// Number of enumerators handed out and not yet disposed, guarded by _enumeratorSync.
        /// </summary>
        private int _enumeratorCounter;

        public KeyedList()
        {
            _comparer = Comparer<TKey>.Default;
        }

        public KeyedList(IComparer<TKey> comparer)
        {
            _comparer = comparer;
        }

        public Option<T> Lookup(TKey key)
        {
            return Dictionary.Lookup(key);
        }

        public T Lookup(TKey key, Func<T> create)
        {
            // The factory given to Dictionary.Lookup also writes the value it creates into the
            // sorted view, under the same rule as Add.
            return Dictionary.Lookup(key, () =>
            {
                T newValue = create();
                SafeEnumeratorAction(() => { _list[key] = newValue; });
                return newValue;
            });
        }

        public T this[TKey key]
        {
            get
            {
                T value;
                // A missing key yields default(T), not an exception.
                Dictionary.TryGetValue(key, out value);
                return value;
            }
        }

        public int Count
        {
            get { return Dictionary.Count; }
        }

        public IList<TKey> Keys
        {
            get { return List.Keys; }
        }

        public IList<T> Values
        {
            get { return List.Values; }
        }

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            lock (_enumeratorSync)
            {
                _enumeratorCounter++;
                // The counter rises before the enumerator is handed out and falls only in
                // Enumerator.Dispose. An enumerator that is never disposed therefore makes every
                // later write drop the sorted view.
                return new Enumerator(Values.GetEnumerator(), this);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            lock (_enumeratorSync)
            {
                _enumeratorCounter++;
                return new Enumerator(Values.GetEnumerator(), this);
            }
        }

        private void DisposeEnumerator()
        {
            lock (_enumeratorSync)
                _enumeratorCounter--;
        }

        private class Enumerator : IEnumerator<T>
        {
            public T Current
            {
                get { return _aggregated.Current; }
            }

            object IEnumerator.Current
            {
                get { return _aggregated.Current; }
            }

            public Enumerator(IEnumerator<T> enumerator, KeyedList<TKey, T> container)
            {
                _container = container;
                _aggregated = enumerator;
            }

            public void Dispose()
            {
                _aggregated.Dispose();
                _container.DisposeEnumerator();
            }

            public bool MoveNext()
            {
                return _aggregated.MoveNext();
            }

            public void Reset()
            {
                _aggregated.Reset();
            }

            private readonly IEnumerator<T> _aggregated;
            private readonly KeyedList<TKey, T> _container;
        }

        private void SafeEnumeratorAction(Action action)
        {
            // No view has been built yet, so there is nothing to patch and the dictionary alone
            // holds the change.
            if (_list == null)
                return;
            lock (_enumeratorSync)
            {
                // Patching is allowed only with no enumerator open, because changing a SortedList
                // under an active enumerator makes that enumerator fail. If the patch throws, the
                // view is dropped and later rebuilt from Dictionary.
                if (_enumeratorCounter == 0)
                {
                    try
                    {
                        action();
                    }
                    catch
                    {
                        _list = null;
                    }
                }
                else
                    _list = null;
            }
        }

        internal int Capacity
        {
            // Always reads 0. The setter pre-sizes a new dictionary only while it is empty and is
            // ignored otherwise.
            get { return 0; }
            set
            {
                if (Dictionary.Count == 0)
                {
                    Dictionary = new Dictionary<TKey, T>(value);
                }
            }
        }

        internal void Clear()
        {
            Dictionary.Clear();
            // Dropping the view instead of clearing it leaves open enumerators on their old list.
            _list = null;
        }

        internal void Add(TKey key, T item)
        {
            // Dictionary.Add throws on a duplicate key before the view is touched, so the two stay
            // consistent.
            Dictionary.Add(key, item);
            SafeEnumeratorAction(() => { _list[key] = item; });
        }

        internal void Remove(TKey key)
        {
            Dictionary.Remove(key);
            SafeEnumeratorAction(() => { _list.Remove(key); });
        }

        internal void Update(TKey key, T item)
        {
            Dictionary[key] = item;
            SafeEnumeratorAction(() => { _list[key] = item; });
        }

        public bool ContainsKey(TKey key)
        {
            return Dictionary.ContainsKey(key);
        }

        public IList<T> SortedValues(Comparison<T> comparer)
        {
            // Copies the key-ordered values and sorts the copy, leaving the stored order
            // unchanged.
            List<T> list = new List<T>(Values);
            list.Sort(comparer);
            return list;
        }

        public virtual T GetByIndex(int index)
        {
            // The index counts in key order, so index 0 is the value with the smallest key.
            return Values[index];
        }

        private delegate void Action();
    }
}
