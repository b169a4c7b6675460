/*
 * Matches non-null items whose ToString text is in the list, which the constructor copies and
 * sorts so Test can binary search it.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Filtering.Filters
{
    internal class StringListFilter<T> : Filter<T>
    {
        private readonly List<string> _values = new List<string>();

        public StringListFilter(IEnumerable<string> values)
        {
            _values.AddRange(values);
            _values.Sort();
        }

        public override bool Test(T item) => item != null && _values.BinarySearch(item.ToString()) > -1;
    }
}
