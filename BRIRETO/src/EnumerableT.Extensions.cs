/*
 * Extension methods that extend LINQ with LanguageExt Option results, conditional actions, joins,
 * de-duplication and batching. Many methods test Any() before a second pass such as Min, Last or
 * Average, so the source is enumerated more than once and should be repeatable. That Any guard is
 * what turns an empty input into None instead of an InvalidOperationException. Several helpers
 * build on each other: the full outer join orders its keys with Sort, and the delegate-based
 * Distinct overloads wrap their functions in the EqualityComparer class at the end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using LanguageExt;
using static LanguageExt.Prelude;

// ReSharper disable PossibleMultipleEnumeration

namespace BRIRETO
{
    public static class EnumerableTExtensions
    {
        /// <summary>
        /// Average throws on an empty sequence, so the Any check maps that case to None; for {2, 4}
        /// with an identity selector the result is Some(3).
        /// </summary>
        public static Option<double> AverageOrNone<T>(this IEnumerable<T> values, Func<T, double> selector) =>
            values.Any() ? values.Average(selector) : Option<double>.None;

        /// <summary>
        /// Aggregate without a seed throws on an empty outer sequence, so that case returns an
        /// empty sequence; with a single inner sequence, that sequence is returned and func is
        /// never called.
        /// </summary>
        public static IEnumerable<T> AggregateIfAny<T>(this IEnumerable<IEnumerable<T>> items,
            Func<IEnumerable<T>, IEnumerable<T>, IEnumerable<T>> func) =>
            items.Any() != true ? Enumerable.Empty<T>() : items.Aggregate(func);

        public static void Bifurcate<T>(this IEnumerable<T> items, Func<T, bool> predicate, Action<IEnumerable<T>> matched, Action<IEnumerable<T>> notMatched)
        {
            // Memo caches the source so the two Where passes do not re-run it; the predicate still
            // runs twice per item, once per side, and each callback fires only when its side has
            // items.
            var memo = items.Memo();
            var match = memo.Where(predicate).Memo();
            if (match.Any())
                matched(match);

            var nomatch = memo.Where(item => !predicate(item)).Memo();
            if (nomatch.Any())
                notMatched(nomatch);
        }

        /// <summary>
        /// Both results are lazy filters over the same source: each is enumerated independently and
        /// re-evaluates the predicate, and nothing runs until a caller iterates them.
        /// </summary>
        public static (IEnumerable<T> Bi, IEnumerable<T> Furcate) Bifurcate<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            return (items.Where(predicate), items.Where(item => !predicate(item)));
        }

        public static IEnumerable<T> Concat<T>(this IEnumerable<T> items, T item)
        {
            foreach (var existing in items)
                yield return existing;

            yield return item;
        }

        /// <summary>
        /// predicate and getItem are evaluated at call time, not when the result is enumerated.
        /// </summary>
        public static IEnumerable<T> ConcatIf<T>(this IEnumerable<T> items,  Func<bool> predicate, Func<T> getItem) =>
            predicate() 
                ? items.Concat(getItem())
                : items;
        
        public static IEnumerable<T> ConcatIf<T>(this IEnumerable<T> items,  Func<bool> predicate, Func<IEnumerable<T>> getItems) =>
            predicate() 
                ? items.Concat(getItems())
                : items;
        
        public static async Task<IEnumerable<T>> ChooseAsync<T>(this Task<IEnumerable<Option<T>>> options) =>
            (await options).Choose(option => option);
        
        public static IEnumerable<T> Choose<T>(this IEnumerable<Option<T>> options) =>
            options.Choose(option => option);
       
        public static IEnumerable<TRight> ConsumeLeft<TLeft, TRight>(this IEnumerable<Either<TLeft, TRight>> eithers,
            Action<TLeft> consumer) 
            => eithers.Bind(e => e.ConsumeLeft(consumer));

        /// <summary>
        /// Hash codes come from the item's own GetHashCode, so areEqual is consulted only for items
        /// whose default hashes match; items it would call equal but whose hashes differ are both
        /// kept.
        /// </summary>
        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> items, Func<T, T, bool> areEqual) 
            => items.Distinct(new EqualityComparer<T>(areEqual, item => item.GetHashCode()));
        
        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> items, Func<T, T, bool> areEqual, Func<T, int> getHashCode) 
            => items.Distinct(new EqualityComparer<T>(areEqual, getHashCode));

        /// <summary>
        /// Keeps the first item seen for each selected key and yields lazily, so source order is
        /// preserved.
        /// </summary>
        public static IEnumerable<A> DistinctBy<A,B>(this IEnumerable<A> items, Func<A, B> select)
        {
            var set = new System.Collections.Generic.HashSet<B>();
            foreach (var item in items)
            {
                if (set.Add(select(item)))
                    yield return item;
            }
        }


        public static IEnumerable<TResult> FullOuterJoin<T, TKey, TResult>(this IEnumerable<T> first,
            IEnumerable<T> second, Func<T, TKey> keySelector, Func<T, T, TResult> resultSelector)
        {
            return FullOuterJoin<T, T, TKey, TResult>(first, second, keySelector, keySelector, resultSelector);
        }

        /// <summary>
        /// Reduces each key's group to its first element, so later duplicates are ignored; a key
        /// present on only one side gets default for the other, such as null or 0.
        /// </summary>
        public static IEnumerable<TResult> FullOuterJoin<TFirst, TSecond, TKey, TResult>(
            this IEnumerable<TFirst> first,
            IEnumerable<TSecond> second, Func<TFirst, TKey> firstKeySelector, Func<TSecond, TKey> secondKeySelector,
            Func<TFirst, TSecond, TResult> resultSelector)
        {
            Func<IEnumerable<TFirst>, IEnumerable<TSecond>, TResult> resultSelectorWrapper =
                (firstCollection, secondCollection) =>
                    resultSelector(firstCollection.FirstOrDefault(), secondCollection.FirstOrDefault());
            return FullOuterJoin(first, second, firstKeySelector, secondKeySelector, resultSelectorWrapper);
        }

        public static IEnumerable<TResult> FullOuterJoin<TFirst, TSecond, TKey, TResult>(
            this IEnumerable<TFirst> first,
            IEnumerable<TSecond> second, Func<TFirst, TKey> firstKeySelector, Func<TSecond, TKey> secondKeySelector,
            Func<IEnumerable<TFirst>, IEnumerable<TSecond>, TResult> resultSelector)
        {
            // A null input is treated as empty, so a null first still yields results for the
            // second side's keys.
            first     = first  ?? Enumerable.Empty<TFirst>();
            second    = second ?? Enumerable.Empty<TSecond>();
            // The lookups are built eagerly here; a lookup returns an empty group for a missing
            // key rather than throwing, which lets a key be absent on one side.
            var firstLookup  = first.ToLookup(firstKeySelector);
            var secondLookup = second.ToLookup(secondKeySelector);
            // Keys from both sides are merged without duplicates and ordered by the default
            // comparer. For first keys {1, 2} and second keys {2, 3}, results come for 1, 2, 3,
            // with key 1 having an empty second group. resultSelector runs only when the result is
            // enumerated.
            var keys = firstLookup.Select(group => group.Key)
                .Union(secondLookup.Select(group => group.Key)).Sort();
            return keys.Select(key =>
                resultSelector(firstLookup[key], secondLookup[key]));
        }

        public static IEnumerable<T> Flatten<T>(this IEnumerable<IEnumerable<T>> items) =>
            items.Bind(x => x);
        
        public static IEnumerable<T> Flatten<T>(this IEnumerable<Option<T>> items) =>
            items.Bind(x => x);

        [DebuggerStepThrough]
        public static IEnumerable<T> Except<T>(this IEnumerable<T> items, T excepted) =>
            items.Except(excepted.Yield());

        /// <summary>
        /// Returns None for a negative or out-of-range index instead of throwing.
        /// </summary>
        public static Option<A> OptionElementAt<A>(this IEnumerable<A> items, int index)
        {
            if (index < 0) return None;

            // Value types take their own path because ElementAtOrDefault would return a
            // real-looking default, such as 0 for int, for an index past the end.
            if (typeof(A).IsValueType)
            {
                if (items is IList<A> list)
                {
                    if (index >= list.Count) return None;
                    return list[index];
                }
                // Counts the index down while walking: index 2 returns the third item, and running
                // off the end gives None.
                foreach (var item in items)
                {
                    if (index-- == 0) return item;
                }

                return None;
            }
            // For reference types a missing element comes back as null, which Optional maps to
            // None; a stored null element also becomes None.
            return items.ElementAtOrDefault(index).Optional();
        }

        [DebuggerStepThrough]
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items) action(item);
        }

        [DebuggerStepThrough]
        public static void ForEach<T>(this IEnumerable<T> xs, Action<T, int> action)
        {
            var i = 0;
            foreach (var x in xs)
                action(x, i++);
        }

        [DebuggerStepThrough]
        public static Unit ForEachU<T>(this IEnumerable<T> items, Func<T, Unit> action)
        {
            foreach (var item in items) action(item);
            return unit;
        }

        public static void IfAny<T>(this IEnumerable<T> items, Action<IEnumerable<T>> ifAny)
        {
            if (items.Any())
                ifAny(items);
        }

        public static IEnumerable<T> IfNone<T>(this IEnumerable<T> items, Func<IEnumerable<T>> ifNone)
            => items.Any() ? items : ifNone();

        public static bool IsEmpty<T>(this IEnumerable<T> items) 
            => items.Any() == false;

        /// <summary>
        /// An empty input gives null, which NotNull below maps back to an empty sequence.
        /// </summary>
        public static IEnumerable<T> NullIfEmpty<T>(this IEnumerable<T> src) 
            => src.Any() ? src : null;

        [DebuggerStepThrough]
        public static string OneLine(this IEnumerable<string> strings) 
            => string.Join("; ", strings);
        
        public static Option<IEnumerable<T>> NoneIfEmpty<T>(this IEnumerable<T> src) 
            => src.Any() ? src.Some() : Option<IEnumerable<T>>.None;
        
        [DebuggerStepThrough]
        public static IEnumerable<T> NotNull<T>(this IEnumerable<T> src)
            => src ?? Enumerable.Empty<T>();
        
        /// <summary>
        /// The Any guard matters because Min on an empty sequence of a non-nullable value type
        /// throws; Optional also turns a null minimum into None. The Max overloads below follow the
        /// same pattern.
        /// </summary>
        [DebuggerStepThrough]
        public static Option<T> OptionalMin<T>(this IEnumerable<T> items) =>
            items.Any() ? Optional(items.Min()) : None;

        [DebuggerStepThrough]
        public static Option<U> OptionalMin<T, U>(this IEnumerable<T> items, Func<T, U> selector) =>
            items.Any() ? Optional(items.Min(selector)) : None;

        [DebuggerStepThrough]
        public static Option<T> OptionalMax<T>(this IEnumerable<T> items) =>
            items.Any() ? Optional(items.Max()) : None;

        [DebuggerStepThrough]
        public static Option<U> OptionalMax<T, U>(this IEnumerable<T> items, Func<T, U> selector) =>
            items.Any() ? Optional(items.Max(selector)) : None;

        [DebuggerStepThrough]
        public static Option<T> OptionFind<T>(this IEnumerable<T> items, Func<T, bool> predicate) =>
            items.Find(predicate);

        [DebuggerStepThrough]
        public static Option<T> OptionLast<T>(this IEnumerable<T> items) =>
            items.Any() ? Optional(items.Last()) : None;

        /// <summary>
        /// LastOrDefault cannot tell no match from a matching item equal to default, so a last
        /// match of 0, false or null also yields None.
        /// </summary>
        [DebuggerStepThrough]
        public static Option<T> OptionLast<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            var item = items.LastOrDefault(predicate);
            return Equals(item, default(T)) == false
                ? item
                : None;
        }

        /// <summary>
        /// WhenAll enumerates the Select, so every transform starts before any is awaited; results
        /// keep input order, and one faulted task faults the whole call.
        /// </summary>
        [DebuggerStepThrough]
        public static async Task<IEnumerable<B>> SelectAsync<A, B>(this IEnumerable<A> items, 
            Func<A, Task<B>> transform) =>
            await Task.WhenAll(items.Select(transform));

        /// <summary>
        /// Each Option is flattened as zero or one task, so inputs mapped to None are skipped and
        /// contribute no result.
        /// </summary>
        [DebuggerStepThrough]
        public static async Task<IEnumerable<B>> SelectManyAsync<A, B>(this IEnumerable<A> items, 
            Func<A, Option<Task<B>>> transform) =>
            await Task.WhenAll(items.SelectMany(i => transform(i)));

        /// <summary>
        /// Requires equal counts and that every item of set1 matches some item of set2, calling the
        /// predicate up to once per pair. Matching is not one-to-one, so {a, a, b} and {a, b, b}
        /// compare equal.
        /// </summary>
        public static bool SetsAreEqual<T>(this ICollection<T> set1, ICollection<T> set2, Func<T, T, bool> predicate) =>
            set1.Count == set2.Count &&
            set1.All(item1 => set2.Any(item2 => predicate(item1, item2)));

        [DebuggerStepThrough]
        public static uint Sum<TSource>(this IEnumerable<TSource> source, Func<TSource, uint> selector) =>
            source.Select(selector).Sum();

        /// <summary>
        /// Each addition is checked, so a total past uint.MaxValue throws OverflowException instead
        /// of wrapping; uint.MaxValue plus 1 throws. An empty source gives 0.
        /// </summary>
        public static uint Sum(this IEnumerable<uint> source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            var sum = 0U;
            foreach (var v in source)
            {
                sum = checked(sum + v);
            }
            return sum;
        }
           
        /// <summary>
        /// An empty source gives None rather than 0, so callers can tell no data from a zero total.
        /// </summary>
        [DebuggerStepThrough]
        public static Option<double> OptionSum(this IEnumerable<double> source) =>
            source.Any() ? Some(source.Sum()) : None;

        [DebuggerStepThrough]
        public static Option<double> OptionSum<T>(this IEnumerable<T> source, Func<T, double> select) =>
            source.Any() ? Some(source.Select(select).Sum()) : None;

        /// <summary>
        /// Orders by the elements themselves with the default comparer, which needs T to be
        /// comparable once enumerated.
        /// </summary>
        [DebuggerStepThrough]
        public static IOrderedEnumerable<T> Sort<T>(this IEnumerable<T> source) => source.OrderBy(identity);

        /// <summary>
        /// Yields the first count distinct items in source order and stops reading the source once
        /// that many are found; the check follows the yield, so a count of 0 or less still yields
        /// one item.
        /// </summary>
        public static IEnumerable<T> TakeDistinct<T>(this IEnumerable<T> items, int count)
        {
            var set = new System.Collections.Generic.HashSet<T>();
            foreach (var item in items)
            {
                if (set.Add(item))
                {
                    yield return item;
                    if (set.Count >= count) break;
                }
            }
        }

        public static IEnumerable<T> TakeDistinct<T, B>(this IEnumerable<T> items, Func<T, B> select, int count)
        {
            var set = new System.Collections.Generic.HashSet<B>();
            foreach (var item in items)
            {
                var selected = select(item);
                if (set.Add(selected))
                {
                    yield return item;
                    if (set.Count >= count) break;
                }
            }
        }

        /// <summary>
        /// Runs the action on each item just before yielding it, so side effects happen only as the
        /// result is enumerated, and again on every re-enumeration.
        /// </summary>
        public static IEnumerable<T> Then<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
                yield return item;
            }
        }

        public static IEnumerable<T> ThenIfAny<T>(this IEnumerable<T> items, Action<IEnumerable<T>> ifAny)
        {
            if (items.Any())
                ifAny(items);

            return items;
        }

        public static IEnumerable<T> ThenIfNone<T>(this IEnumerable<T> items, Action ifNone)
        {
            if (items.IsEmpty())
                ifNone();

            return items;
        }

        public static Option<IEnumerable<T>> ToOptionIfAny<T>(this IEnumerable<T> items) =>
            items.Any()
                ? items.Optional()
                : None;

        public static IReadOnlyList<T> ToReadOnlyList<T>(this IEnumerable<T> items) => items.ToList();

        public static IReadOnlyCollection<T> ToReadOnlyCollection<T>(this IEnumerable<T> items) => items.ToList();
        
        /// <summary>
        /// The indexer overwrites a repeated key, so the last item for a key wins instead of
        /// throwing as Add would; in the overload below, the comparer also decides which keys count
        /// as repeats.
        /// </summary>
        public static SortedList<TKey, TValue> ToSortedList<TItem, TKey, TValue>(this IEnumerable<TItem> items, 
            Func<TItem, TKey> getKey, Func<TItem, TValue> getValue)
        {
            var sortedList = new SortedList<TKey, TValue>();
            foreach (var item in items)
                sortedList[getKey(item)] = getValue(item);

            return sortedList;
        }

        public static SortedList<TKey, TValue> ToSortedList<TItem, TKey, TValue>(this IEnumerable<TItem> items, 
            Func<TItem, TKey> getKey, Func<TItem, TValue> getValue, IComparer<TKey> comparer)
        {
            var sortedList = new SortedList<TKey, TValue>(comparer);
            foreach (var item in items)
                sortedList[getKey(item)] = getValue(item);

            return sortedList;
        }

        public static IEnumerable<T> WhereNotNull<T>(this IEnumerable<T> items) => items.Where(i => i != null);
        
        /// <summary>
        /// Batches share one enumerator, so each batch must be enumerated fully, once and in order,
        /// before the next is requested; skipping or re-reading a batch shifts where the following
        /// batches start.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> ToSetsOf<T>(this IEnumerable<T> source, int max)
        {            
            IEnumerable<T> getNextBatch(IEnumerator<T> enumerator)
            {
                // The outer MoveNext has already positioned Current on the batch's first item. For
                // source 1..5 with max 2, the batches are {1, 2}, {3, 4}, {5}; the loop stops at
                // max without calling MoveNext, which leaves the next item for the outer loop.
                for (var total = 0; total < max;)
                {
                    yield return enumerator.Current;
                    if (++total >= max || enumerator.MoveNext() == false)
                        break;
                }            
            }

            // Because this is inside an iterator, the check runs only when enumeration starts, not
            // at the call.
            if (max <= 0) throw new InvalidOperationException("max should be greater than zero.");

            using var enumerator = source.GetEnumerator();
            while (enumerator.MoveNext())
                yield return getNextBatch(enumerator);
        }
    }

    /// <summary>
    /// Adapts a pair of delegates to IEqualityComparer for LINQ methods such as Distinct; the two
    /// must agree, since items are compared only when their hash codes are equal.
    /// </summary>
    public class EqualityComparer<T> : IEqualityComparer<T>
    {
        private readonly Func<T, int> _getHashCode;
        private readonly Func<T, T, bool> _equals;

        public EqualityComparer(Func<T, T, bool> equals, Func<T, int> getHashCode)
        {
            _equals = equals;
            _getHashCode = getHashCode;
        }

        public bool Equals(T x, T y) => _equals(x, y);

        public int GetHashCode(T obj) => _getHashCode(obj);
    }
}
