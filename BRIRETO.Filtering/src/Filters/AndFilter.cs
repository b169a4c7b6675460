/*
 * Conjunction of child filters: Test stops at the first failing child, so an empty list passes
 * every item.
 */
using System.Collections.Generic;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Filters;

namespace BRIRETO.Filtering.Filters
{
    public class AndFilter<T> : BoolFilter<T>
    {
        public AndFilter(params Filter<T>[] filters) : this((IEnumerable<Filter<T>>) filters)
        {
        }

        public AndFilter(IEnumerable<Filter<T>> filters) : base(filters)
        {
        }

        /// <summary>
        /// Chaining flattens: the result is a new AndFilter holding the current children plus
        /// other.
        /// </summary>
        public override Filter<T> And(Filter<T> other) =>
            new AndFilter<T>(Filters) {Filters = {other}};

        public override bool Test(T item)
        {
            for (var i = 0; i < Filters.Count; i++)
                if (!Filters[i].Test(item))
                    return false;

            return true;
        }

        public override string ToString() => Filters.ToString(" && ");
    }
}
