/*
 * Adapts a Predicate delegate as a filter.
 */
using System;

namespace BRIRETO.Filtering.Filters
{
    public class PredicateFilter<T> : Filter<T>
    {
        private readonly Predicate<T> _predicate;

        public PredicateFilter(Predicate<T> predicate) => _predicate = predicate;

        public override bool Test(T item) => _predicate(item);

        /// <summary>
        /// A delegate's ToString gives its type name, not the predicate's logic.
        /// </summary>
        public override string ToString() => _predicate.ToString();
    }
}
