/*
 * Base for flag-enum filters. The constructor ORs the given values into one combined Value, and
 * any real change to Value raises FilterChanged.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Filtering.Filters
{
    public abstract class FlagFilter<T> : Filter<T>
    {
        private T _value;

        public T Value
        {
            get => _value;
            set
            {
                if (Equals(_value, value)) return;
                _value = value;
                RaiseFilterChanged();
            }
        }

        protected FlagFilter(IEnumerable<T> values)
        {
            ulong intValue = 0;
            foreach (var val in values)
            {
                ulong flagIntVal = Convert.ToUInt64(val);
                intValue |= flagIntVal;
            }

            // For example, values 1 and 4 give 5, which is parsed back to T from its decimal text;
            // no values give 0.
            Value = (T) Enum.Parse(typeof(T), intValue.ToString());
        }
    }
}
