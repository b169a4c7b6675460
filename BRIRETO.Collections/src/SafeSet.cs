/*
 * Provides two hash-based sets whose every operation runs under a lock on the underlying
 * collection. The first wraps a HashSet and exposes the lock object as SyncRoot. The second keeps
 * members as keys of any dictionary type, with the byte value only marking presence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BRIRETO.Collections {
	public class SafeSet<T>
	{

		private readonly HashSet<T> _set = new();
		
		public SafeSet() { }
		public SafeSet(List<T> other) { _set = new HashSet<T>(other); }

        /// <summary>
        /// Callers can lock on SyncRoot to make several calls one atomic step, since every method
        /// locks this same object.
        /// </summary>
        public object SyncRoot => _set;
		
		public bool Add (T item)
		{ lock (SyncRoot) return _set.Add(item);}

		public void AddRange(IEnumerable<T> items)
		{
			lock (SyncRoot) 
				foreach (var item in items)
					_set.Add(item);
		}

		public void Clear() {lock (SyncRoot) _set.Clear();}

		/// <summary>
		/// Copies and then empties under one lock, so nothing added concurrently is lost between
		/// the copy and the clear.
		/// </summary>
		public IEnumerable<T> ClearValues()
		{
			lock (SyncRoot)
			{
				var result = new List<T>(_set);
				_set.Clear();
				return result;
			}
		}
		
		public bool Contains (T item) { lock (SyncRoot) return _set.Contains(item); }

		public int Count { get { lock (SyncRoot) return _set.Count; } }

		public bool Remove (T item) { lock (SyncRoot) return _set.Remove(item); }

		public void ForEach(Action<T> action)
		{
			lock (SyncRoot)
				foreach (var item in _set) action(item);
		}

		/// <summary>
		/// Being an iterator, this takes the lock on the first MoveNext and holds it until
		/// enumeration ends or the enumerator is disposed; func runs while the lock is held.
		/// </summary>
		public IEnumerable<TResult> Select<TResult>(Func<T, TResult> func) {
			lock (SyncRoot) foreach (var item in _set) yield return func(item);
		}
		
		public List<T> ToList() {lock (SyncRoot) return new List<T>(_set); }
    }

    public class SafeSet<T, Container> where Container : class, IDictionary<T, byte>, new()
    {
	    private readonly Container _data = new();

        /// <summary>
        /// A stored value of 1 only marks membership; Has checks keys alone.
        /// </summary>
        public void Set(T item) { lock (_data) { var container = _data; container[item] = 1; } }
        public void Remove(T item) { lock (_data) { var container = _data; container.Remove(item); } }
        public void Clear() { lock (_data) { var container = _data; container.Clear(); } }
        public bool Has(T item) { lock (_data) { var container = _data; return container.ContainsKey(item); } }

        public int Count {
            get { 
                lock (_data) {
                    var container = _data;
                    return container.Count; 
                }
            }
        }

        public void ForEach(Action<T> action)
		{
			lock (_data)
			{
				var container = _data;
				foreach (var item in container.Keys) action(item);
			}
		}
    }
}
