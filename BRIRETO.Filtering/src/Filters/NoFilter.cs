/*
 * Filter that passes every item. It is the identity for And, absorbs Or, and prints as "*".
 */
namespace BRIRETO.Filtering.Filters
{
    public class NoFilter<T> : Filter<T>
    {
        public static NoFilter<T> Instance => Singleton<NoFilter<T>>.Instance;

        public NoFilter() { }

        public override bool Test(T item) => true;

        public override Filter<T> And(Filter<T> other) => other;

        public override Filter<T> Or(Filter<T> other) => this;

        public override string ToString() => "*";
    }
}
