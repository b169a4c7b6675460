/*
 * Inverts another filter's result and forwards its change events. Dispose detaches from the inner
 * filter and disposes it, and Negate returns the inner filter unwrapped.
 */
namespace BRIRETO.Filtering.Filters
{
    public class NotFilter<T> : Filter<T>
    {
        private readonly Filter<T> _op;

        public NotFilter(Filter<T> filter)
        {
            _op = filter;
            _op.FilterChanged += ChainFiltersChanged;
        }

        public override void Dispose()
        {
            _op.FilterChanged -= ChainFiltersChanged;
            _op.Dispose();
            base.Dispose();
        }

        public override bool Test(T item) => !_op.Test(item);

        public override string ToString() => string.Format("!{0}", _op);

        public override Filter<T> Negate() => _op;
    }
}
