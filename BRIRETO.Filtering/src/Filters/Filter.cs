/*
 * Base of all filters: subclasses supply Test, while Negate, And and Or build NotFilter, AndFilter
 * and OrFilter unless overridden. FilterChanged signals that Test results may differ, and
 * ChainFiltersChanged is the handler parents attach to children to pass that on.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Filtering.Filters
{
    public abstract class Filter<T> : IDisposable
    {
        public abstract bool Test(T item);

        public delegate void FilterChangedEvent(Filter<T> filter);

        public event FilterChangedEvent FilterChanged;

        public virtual bool Test(T item, out Func<string> getLogMsg)
        {
            getLogMsg = () => null;
            return Test(item);
        }

        public virtual Filter<T> Negate() => new NotFilter<T>(this);

        public virtual Filter<T> And(Filter<T> other) => new AndFilter<T>(this, other);

        public virtual Filter<T> Or(Filter<T> other) => new OrFilter<T>(this, other);

        protected internal void RaiseFilterChanged() => FilterChanged?.Invoke(this);

        protected internal void ChainFiltersChanged(Filter<T> filter) => RaiseFilterChanged();

        /// <summary>
        /// Lets a bare value stand where a filter is expected, as an equality filter on that value.
        /// </summary>
        public static implicit operator Filter<T>(T value)
        {
            return ValueFilter(value);
        }

        /// <summary>
        /// Sign 0 without negation makes this an equality test of ThisField's value against the
        /// constant.
        /// </summary>
        public static Filter<T> ValueFilter(T value) =>
            new FieldComparerFilter<T, T>(
                Singleton<Fields.ThisField<T>>.Instance,
                new Fields.ConstantField<T, T>(value),
                0,
                false);

        public static Filter<T> ListFilter(IEnumerable<T> values) => new ListFilter<T>(values);

        public virtual void Dispose() { }
    }
}
