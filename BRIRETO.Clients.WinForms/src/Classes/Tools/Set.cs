using System.Collections;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Classes.Tools
{
    /// <summary> Represents a sorted group of unique elements </summary>
    public class Set<T> : IEnumerable<T>
    {
        readonly SortedList<T, T> _list = new SortedList<T, T>();

        public Set() { }

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="Set{T}" /> на основе указанного перечисления.
        /// </summary>
        /// <param name="lst">Список из которых заполняется множество.</param>
        public Set(IEnumerable<T> lst)
        {
            foreach (T item in lst)
            {
                if (!Contains(item))
                    Add(item);
            }
        }

        public bool Empty => _list.Count == 0;

        public IEnumerator<T> GetEnumerator() { return _list.Keys.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.Keys.GetEnumerator(); }


        public bool Contains(T obj) { return _list.ContainsKey(obj); }
        public void Add(T obj) { _list.Add(obj, obj); }
        public void Clear() { _list.Clear(); }
    }
}
