/*
 * Matches items whose ToString text starts with the pattern, or contains it when anywhere is set,
 * ignoring case under the invariant culture; null items fail.
 */
using System;

namespace BRIRETO.Filtering.Filters
{
    public class SearchFilter<T> : Filter<T>
    {
        private readonly string _pattern;
        private readonly bool _anywhere;

        public SearchFilter(string str) : this(str, false)
        {
        }

        public SearchFilter(string str, bool anywhere)
        {
            _pattern = str;
            _anywhere = anywhere;
        }

        public override bool Test(T item)
        {
            if (item == null)
                return false;

            // For example, pattern "ab" with item text "xAby" passes only when anywhere is set. An
            // empty pattern matches every non-null item.
            if (_anywhere)
                return item.ToString().IndexOf(_pattern, StringComparison.InvariantCultureIgnoreCase) >= 0;

            return item.ToString().StartsWith(_pattern, StringComparison.InvariantCultureIgnoreCase);
        }

        public override string ToString() => _anywhere ? "contains '" + _pattern + "'" : "starts with '" + _pattern + "'";
    }
}
