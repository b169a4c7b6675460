/*
 * Unique returns the distinct elements in ascending default-comparer order by using them as
 * SortedList keys; a null element throws.
 */
using System.Collections.Generic;

namespace BRIRETO.Filtering
{
    public static class Extensions
    {
        public static IEnumerable<T> Unique<T>(this IEnumerable<T> list)
        {
            var tmp = new SortedList<T, int>();
            foreach (var obj in list)
            {
                tmp[obj] = 0;
            }

            return tmp.Keys;
        }
    }
}
