/*
 * Offers the filtered, sorted list under a shorter name with convenience constructors and adds no
 * behavior. A constructor without a filter uses FilteredExtList.NoFilter. A constructor without a
 * comparer uses Comparer<T>.Default, which comes through SortedExtList.
 */
using System.Collections.Generic;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ExtList.ListEventActions;

namespace BRIRETO.WinForms.ExtList
{
    public class ExtList<T> : FilteredExtList<T>
    {
        public ExtList() : this(NoFilter)
        {
        }

        public ExtList(Filter<T> filter) : base(filter)
        {
        }

        public ExtList(IComparer<T> comparer) : this(NoFilter, comparer)
        {
        }

        public ExtList(Filter<T> filter, IComparer<T> comparer) : base(filter, comparer)
        {
        }

        public ExtList(ListEventActionDispatcher<T> listEventDispatcher):base(NoFilter, listEventDispatcher)
        {
        }
        
        public ExtList(Filter<T> filter, IComparer<T> comparer, ListEventActionDispatcher<T> listEventDispatcher) : base(filter, comparer, listEventDispatcher)
        {
        }
    }
}
