/*
 * Compares two fields read from the same item using an IComparer and one of six relations, chosen
 * by a sign in -1..1 plus a negate flag. Test also returns a lazily built log message. Negate
 * flips the flag rather than wrapping the filter.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;

namespace BRIRETO.Filtering.Filters
{
    public class FieldComparerFilter<T, TValue> : Filter<T>
    {
        /// <summary>
        /// The index is sign + 1, plus 3 when negated: signs -1, 0 and 1 give &lt;, = and &gt;, and
        /// negated they give &gt;=, != and &lt;=.
        /// </summary>
        private static readonly string[] Signs = {"<", "=", ">", ">=", "!=", "<="};
        private readonly IComparer<TValue> _comparer;
        private readonly bool _negate;

        // <0 = <, >0 = >, 0 = "=", <0 & negate = >=, >0 & negate = <=, 0 & negate = !=
        private readonly int _sign;
        private readonly Field<T, TValue> _left;
        private readonly Field<T, TValue> _right;

        public FieldComparerFilter(Field<T, TValue> left, Field<T, TValue> right, int sign)
            : this(left, right, sign, false) { }

        public FieldComparerFilter(Field<T, TValue> left, Field<T, TValue> right, int sign, bool negate)
            : this(left, right, sign, negate, Comparer<TValue>.Default) { }

        public FieldComparerFilter(Field<T, TValue> left,
                                   Field<T, TValue> right,
                                   int sign,
                                   bool negate,
                                   IComparer<TValue> comparer)
        {
            _left = left;
            _right = right;
            // Math.Sign normalizes any int, so passing 7 acts as 1.
            _sign = Math.Sign(sign);
            _negate = negate;
            _comparer = comparer;
        }

        public override bool Test(T item)
        {
            Func<string> getMsg;
            return Test(item, out getMsg);
        }

        public override bool Test(T value, out Func<string> getLogMsg)
        {
            var left = _left.Get(value);
            var right = _right.Get(value);

            // == binds tighter than ^, so _negate flips the match. For example, with left 3, right
            // 5 and sign -1, Compare is negative and the result is true; negated (>=) it is false.
            var answer = Math.Sign(_comparer.Compare(left, right)) == _sign ^ _negate;
            // The message is formatted only if the caller invokes the delegate.
            getLogMsg = () =>
                        {
                            return string.Format("{0} {1} {2} is {3} for {4}",
                                left,
                                SignStr,
                                right,
                                answer,
                                value);
                        };
            return answer;
        }

        public string SignStr => Signs[_sign + 1 + (_negate ? 3 : 0)];

        public override string ToString()
        {
            // A ThisField on the left is left out of the text, giving for example "= 5".
            if (_left is ThisField<T>)
                return string.Format("{0} {1}", SignStr, _right);
            else
                return string.Format("{0} {1} {2}", _left, SignStr, _right);
        }

        public override Filter<T> Negate() =>
            new FieldComparerFilter<T, TValue>(_left, _right, _sign, !_negate, _comparer);
    }
}
