/*
 * Disjunction of child filters: Test passes at the first passing child, so an empty list fails
 * every item.
 */
using System.Collections.Generic;

namespace BRIRETO.Filtering.Filters
{
    public class OrFilter<T> : BoolFilter<T>
    {
        public OrFilter(params Filter<T>[] filters) : this((IEnumerable<Filter<T>>) filters)
        {
        }

        public OrFilter(IEnumerable<Filter<T>> filters) : base(filters)
        {
        }

        /// <summary>
        /// Chaining flattens into a new OrFilter holding the current children plus other.
        /// </summary>
        public override Filter<T> Or(Filter<T> other) => new OrFilter<T>(Filters) {Filters = {other}};

        public override bool Test(T item)
        {
            foreach (var filter in Filters)
                if (filter.Test(item))
                    return true;

            return false;
        }

        public override string ToString() => Filters.ToString(" || ");
    }
}
