/*
 * Matches items equal to any value in a list, found by binary search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;
using LanguageExt;

namespace BRIRETO.Filtering.Filters
{
    public class ListFilter<T> : Filter<T>
    {
        protected List<T> _Values;

        public List<T> Values
        {
            get => _Values;

            set
            {
                // Only a different list instance raises FilterChanged; editing the current list in
                // place raises nothing.
                if (_Values == value)
                    return;
                _Values = value;
                RaiseFilterChanged();
            }
        }

        /// <summary>
        ///     Values list can't contain duplicates
        /// </summary>
        public ListFilter(IEnumerable<T> values) =>
            _Values = new List<T>(values.Unique());

        public ListFilter(params T[] values) : this((IEnumerable<T>) values)
        {
        }

        /// <summary>
        /// BinarySearch needs Values sorted by the default comparer. The constructor gets that
        /// order from Unique, and any list assigned to Values must keep it.
        /// </summary>
        public override bool Test(T value) => Values.BinarySearch(value) >= 0;

        public override string ToString()
        {
            // Produces text such as "in (1,2,3)" in list order.
            var stringBuilder = new StringBuilder("in (");
            var delimiter = "";
            foreach (var val in Values)
            {
                stringBuilder.AppendFormat("{1}{0}", val, delimiter);
                delimiter = ",";
            }

            stringBuilder.Append(")");
            return stringBuilder.ToString();
        }
    }
}
