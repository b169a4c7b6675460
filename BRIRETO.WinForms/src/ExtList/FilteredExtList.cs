/*
 * Adds filtering on top of the sorted list. Load remembers the source sequence and keeps only the
 * items that pass Test. Reload runs Load again on that same source whenever the filter changes.
 * Item changes reported through ChangedAt become an add, a remove or an in-place update, depending
 * on whether the item was listed and whether it passes now.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ExtList.ListEventActions;

namespace BRIRETO.WinForms.ExtList
{
    public class FilteredExtList<T> : SortedExtList<T>
    {
        /// <summary>
        /// Shared pass-everything filter, used as the default by constructors that take no filter.
        /// </summary>
        public static Filter<T> NoFilter = Singleton<BRIRETO.Filtering.Filters.NoFilter<T>>.Instance;
        /// <summary>
        /// Set while Reload runs, so a reload triggered during loading, for example by a filter
        /// change, is skipped instead of recursing.
        /// </summary>
        protected bool InReload;

        private Filter<T> _filter;
        private IEnumerable<T> _source;


        public FilteredExtList(Filter<T> filter)
        {
            _filter = filter;
            if (_filter != null && _filter != NoFilter) _filter.FilterChanged += FilterChanged;
        }

        public FilteredExtList(Filter<T> filter, IComparer<T> comparer) : base(comparer)
        {
            _filter = filter;
            if (_filter != null && _filter != NoFilter) _filter.FilterChanged += FilterChanged;
        }


        public FilteredExtList(Filter<T> filter, ListEventActionDispatcher<T> listEventDispatcher) : base(listEventDispatcher)
        {
            _filter = filter;
            if (_filter != null && _filter != NoFilter) _filter.FilterChanged += FilterChanged;
        }

        public FilteredExtList(Filter<T> filter, IComparer<T> comparer, ListEventActionDispatcher<T> listEventDispatcher) : base(comparer, listEventDispatcher)
        {
            _filter = filter;
            if (_filter != null && _filter != NoFilter) _filter.FilterChanged += FilterChanged;
        }

        
        public virtual Filter<T> Filter
        {
            get { return _filter; }
            set
            {
                if (_filter == value)
                    return;
                // The list owns its filter: a replaced filter is unsubscribed and disposed. A filter
                // assigned through this setter or a constructor is subscribed to FilterChanged, but
                // for the constructors' shared NoFilter, which never changes and would hold every list.
                if (_filter != null)
                {
                    _filter.FilterChanged -= FilterChanged;
                    _filter.Dispose();
                }

                _filter = value;
                if (_filter != null)
                {
                    _filter.FilterChanged += FilterChanged;
                }

                Reload();
            }
        }

        public override void Dispose()
        {
            if (_filter != null) _filter.Dispose();
            base.Dispose();
        }

        public override void Load(IEnumerable<T> list)
        {
            // The sequence itself is kept and enumerated again on each Reload, so a live
            // collection yields its current contents.
            _source = list;
            base.Load(list.Where(Test));
        }

        public virtual void Reload()
        {
            if (_source == null)
                return;
            if (InReload)
                return;
            InReload = true;
            try
            {
                Load(_source);
            }
            finally
            {
                InReload = false;
            }
        }

        private void FilterChanged(Filter<T> changed)
        {
            Reload();
        }

        protected override void ChangedAt(int index, T item)
        {
            // A non-negative index means the item is listed now. Comparing that with the filter
            // result gives four cases: listed and passing is updated in place, unlisted and
            // failing is left out, unlisted and now passing is added, and listed and now failing
            // is removed.
            var containsInIndexTest = index >= 0;
            var fallsUnderCurrentFilterTest = Test(item);

            if (containsInIndexTest == fallsUnderCurrentFilterTest)
            {
                if (containsInIndexTest) // old and/or new item contains under current filter
                    base.ChangedAt(index, item);
                //  not contained item fell under wrong filter - do nothing as item still not contained
            }
            else
            {
                if (!containsInIndexTest) // not contained item fell under right filter - need to add to list
                    Add(item);
                else if (containsInIndexTest) // contained item doesn't fall under current filter - need to remove from list
                    Remove(item);
            }
        }

        protected virtual bool Test(T item)
        {
            return _filter.Test(item);
        }
    }
}
