/*
 * Extension helpers over lists: a merge-style walk of two lists driven by a callback, cutting a
 * list into fixed-size chunks, swapping null for an empty sequence, and moving matching items out
 * of a list.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Domain.FuturesPairer
{
    internal static class EnumerableExt
    {
        public static IEnumerable<ResultT> Zip<T, ResultT>(this IList<T> left, IList<T> right,
                                                           Func<T, T, ZipResult<ResultT>> zipFunc)
        {
            int indxLeft = 0, indxRight = 0;
            // zipFunc alone decides which index advances, so a result that shifts neither side
            // loops forever; null results are skipped.
            while (indxLeft < left.Count && indxRight < right.Count)
            {
                var r = zipFunc(left[indxLeft], right[indxRight]);
                if (r.Result != null)
                    yield return r.Result;
                if (r.ShiftLeft)
                    ++indxLeft;
                if (r.ShiftRight)
                    ++indxRight;
            }
        }

        public static IEnumerable<List<T>> SplitBy<T>(this List<T> _this, int group_size)
        {
            // group_size must be positive; the last chunk keeps the remainder, e.g. 7 items by 3
            // give 3, 3, 1.
            for (int i = 0; i < _this.Count; i += group_size)
                yield return _this.GetRange(i, Math.Min(group_size, _this.Count - i));
        }

        public static IEnumerable<T> NotNull<T>(IEnumerable<T> _this)
        {
            if (_this == null)
                return new T[0];
            return _this;
        }

        public static List<T> Extract<T>(this List<T> _this, Predicate<T> condition)
        {
            var res = new List<T>();
            // Walking backwards keeps RemoveAt from shifting items not yet visited.
            for (int indx = _this.Count - 1; indx >= 0; --indx)
            {
                var item = _this[indx];
                if (condition(item))
                {
                    _this.RemoveAt(indx);
                    res.Add(item);
                }
            }
            // Restores the original relative order of the removed items.
            res.Reverse();
            return res;
        }
    }
}
