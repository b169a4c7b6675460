/*
 * Base for filters that combine children. Its FilterList is owned by this filter, so a change in
 * any child is raised as this filter's FilterChanged.
 */
using System.Collections;
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Filtering.Filters
{
    public abstract class BoolFilter<T> : Filter<T>
    {
        protected FilterList<T> Filters;

        public IEnumerable<Filter<T>> FilterList
        {
            get => Filters;
            // Clearing disposes the old children, and each removal and addition raises its own
            // event before this final one.
            set
            {
                Filters.Clear();
                Filters.AddRange(value);
                RaiseFilterChanged();
            }
        }

        protected BoolFilter(params Filter<T>[] filters) : this((IEnumerable<Filter<T>>) filters)
        {
        }

        protected BoolFilter(IEnumerable<Filter<T>> filters)
        {
            Filters = new FilterList<T>(this);
            Filters.AddRange(filters);
        }
    }
}
