/*
 * Lifts a single value into option, sequence, list or array form so it can join LanguageExt and
 * LINQ chains. AsOption uses LanguageExt's Optional, which turns null into None.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO
{
    public static class ObjectExtensions
    {
        [DebuggerStepThrough]
        public static Option<T> AsOption<T>(this T item) =>
            Optional(item);

        /// <summary>
        /// Lifts a single item into IEnumerable<T>
        /// </summary>
        [DebuggerStepThrough]
        public static IEnumerable<T> Yield<T>(this T item)
        {
            // Deferred: nothing runs until enumeration, and a null item is still yielded.
            yield return item;
        }

        /// <summary>
        /// Returns a new iterator rather than the source object, so callers cannot cast the result
        /// back to the source's type.
        /// </summary>
        public static IEnumerable<T> Yields<T>(this IEnumerable<T> items)
        {
            foreach (var item in items)
                yield return item;
        }

        [DebuggerStepThrough]
        public static List<T> AsList<T>(this T item) => item.Yield().ToList();

        [DebuggerStepThrough]
        public static T[] AsArray<T>(this T item) => new T[] { item };

        public static bool IsNotNull<T>(this T value) => !value.IsNull();
    }
}
