/*
 * Child-filter list tied to an owner. Each add or replace subscribes the owner's
 * ChainFiltersChanged to the child and raises the owner's FilterChanged. Each removal unsubscribes
 * the child, disposes it and raises again, so a removed filter should not be reused. IndexOf,
 * Contains and enumeration go straight to the inner list without notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace BRIRETO.Filtering.Filters
{
    /// <summary>
    ///     Change notifying filter list, usable as children of boolean filters.
    /// </summary>
    public class FilterList<T> : IList<Filter<T>>
    {
        private readonly Filter<T> _owner;
        private readonly List<Filter<T>> _filters = new List<Filter<T>>();

        public FilterList(Filter<T> owner)
        {
            _owner = owner;
        }

        /// <summary>
        ///     Add all filters from given range, wrapper for
        ///     <code>
        ///         foreach (Filter&lt;desc&gt; filter in range)
        ///         {
        ///             this.Add(filter);
        ///         }
        ///     </code>
        /// </summary>
        public void AddRange(IEnumerable<Filter<T>> range)
        {
            // Raises one owner change per added filter.
            foreach (var filter in range) Add(filter);
        }

        private void Subscribe(Filter<T> item)
        {
            item.FilterChanged += _owner.ChainFiltersChanged;
            // Null is passed because ChainFiltersChanged ignores its argument and raises with the
            // owner itself.
            _owner.ChainFiltersChanged(null);
        }

        private void Unsubscribe(Filter<T> item)
        {
            item.FilterChanged -= _owner.ChainFiltersChanged;
            item.Dispose();
            _owner.ChainFiltersChanged(null);
        }

        public int IndexOf(Filter<T> item) => _filters.IndexOf(item);

        public void Insert(int index, Filter<T> item)
        {
            _filters.Insert(index, item);
            Subscribe(item);
        }

        public void RemoveAt(int index)
        {
            var item = _filters[index];
            _filters.RemoveAt(index);
            Unsubscribe(item);
        }

        public Filter<T> this[int index]
        {
            get => _filters[index];
            set
            {
                // Assigning the filter already in the slot does nothing, so it is not disposed.
                if (ReferenceEquals(_filters[index], value))
                    return;
                // The old child is unsubscribed and disposed before the new one takes its slot.
                Unsubscribe(_filters[index]);
                _filters[index] = value;
                Subscribe(_filters[index]);
            }
        }

        public void Add(Filter<T> item)
        {
            _filters.Add(item);
            Subscribe(item);
        }

        public void Clear()
        {
            // Each removal raises its own change, and one more follows the clear, so n children
            // give n + 1 events.
            foreach (var filter in _filters)
                Unsubscribe(filter);

            _filters.Clear();
            _owner.ChainFiltersChanged(null);
        }

        public bool Contains(Filter<T> item) => _filters.Contains(item);

        public void CopyTo(Filter<T>[] array, int arrayIndex) => _filters.CopyTo(array, arrayIndex);

        public int Count => _filters.Count;

        public bool IsReadOnly => false;

        public bool Remove(Filter<T> item)
        {
            // Removal matches by Equals; a filter that is not found leaves the list and the owner
            // untouched.
            if (!_filters.Remove(item))
                return false;
            Unsubscribe(item);
            return true;
        }

        public IEnumerator<Filter<T>> GetEnumerator() => _filters.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _filters.GetEnumerator();

        public string ToString(string delimiter)
        {
            var builder = new StringBuilder();
            foreach (var filter in _filters)
            {
                // Each filter is wrapped in parentheses, with the delimiter only between entries,
                // for example "(a) && (b)"; an empty list gives an empty string.
                builder.AppendFormat("{0}({1})", builder.Length == 0 ? "" : delimiter, filter);
            }

            return builder.ToString();
        }
    }
}
