/*
 * Lifts a filter on a field's value to the whole item: Test reads the field from the item and
 * hands the value to the inner filter. The inner filter's FilterChanged is re-raised as this
 * filter's own.
 */
using LanguageExt;

namespace BRIRETO.Filtering.Filters
{
    public class FieldFilter<T, TValue> : Filter<T>
    {
        private readonly Fields.Field<T, TValue> _field;
        private readonly Filter<TValue> _filter;

        public FieldFilter(Fields.Field<T, TValue> field, Filter<TValue> filter)
        {
            _field = field;
            _filter = filter;

            _filter.FilterChanged += ChainFilterChanged;
        }

        public override void Dispose()
        {
            _filter.Dispose();
            base.Dispose();
        }

        private void ChainFilterChanged(Filter<TValue> child) => RaiseFilterChanged();

        public override bool Test(T item) => _filter.Test(_field.Get(item));

        public override string ToString() => string.Format("{0} {1}", _field.Name, _filter);

        /// <summary>
        /// Negating wraps the inner filter's negation in a new FieldFilter on the same field.
        /// </summary>
        public override Filter<T> Negate() => new FieldFilter<T, TValue>(_field, _filter.Negate());
    }
}
