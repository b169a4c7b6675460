/*
 * Matches non-null items whose ToString text equals the constant exactly, case included.
 */
namespace BRIRETO.Filtering.Filters
{
    internal class StringEqualFilter<T> : Filter<T>
    {
        private readonly string _const;

        public StringEqualFilter(string Const) => _const = Const;

        public override bool Test(T item) => item != null && item.ToString() == _const;
    }
}
