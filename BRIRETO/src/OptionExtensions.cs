/*
 * Adds conversions, side-effect helpers, fallbacks and string parsers to LanguageExt's Option,
 * OptionAsync and Either. Each Parse method wraps a TryParse call, mapping failure to None, so bad
 * text never throws. ParseDateTime, ParseDouble and ParseInt use the current culture, while
 * ParseDateTimeExact uses the invariant culture. DoMatch and DoNone run an action and hand the
 * option on for chaining; WhenNone only runs the action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO
{
    using System.Threading.Tasks;
    
    using LanguageExt.UnsafeValueAccess;

    public static class OptionExtensions
    {

        /// <summary>
        /// Returns the option's value as a List, if it's None returns an empty list.
        /// </summary>
        [DebuggerStepThrough]
        public static List<A> AsList<A>(this Option<A> option) =>
            option.Match(Some: a => new List<A> { a },
                         None: () => new List<A>());
        
        /// <summary>
        /// Does a match but returns the same option.
        /// </summary>
        [DebuggerStepThrough]
        public static Option<A> DoMatch<A>(this Option<A> option, Action<A> someAction, Action noneAction) =>
            option.Match(x =>
            {
                someAction(x);
                // Hands back the original option unchanged, so the chain continues with the same
                // value.
                return option;
            }, () =>
            {
                noneAction();
                return None;
            });


        [DebuggerStepThrough]
        public static List<A> EmptyIfNone<A>(this Option<List<A>> option) =>
            option.IfNone(() => new List<A>());


        [DebuggerStepThrough]
        public static Option<B> Cast<A, B>(this Option<A> option) where B : class =>
            option.Bind(item => (item as B).AsOption());

        [DebuggerStepThrough]
        public static OptionAsync<B> CastAsync<A, B>(this Task<Option<A>> option) where B : class =>
            option.BindAsync(item => (item as B).AsOption());

        [DebuggerStepThrough]
        public static OptionAsync<B> CastAsync<A, B>(this OptionAsync<A> option) where B : class =>
            option.Bind(item => OptionAsync<B>.Optional(item as B));


        /// <summary>
        /// Does some action if the option is none.
        /// </summary>
        [DebuggerStepThrough]
        public static Option<A> DoNone<A>(this Option<A> option, Action doNone)
        {
            if (option.IsNone)
            {
                doNone();
            }

            return option;
        }

        [DebuggerStepThrough]
        public static Option<T> FirstOrNone<T>(this IEnumerable<T> items, Func<T, bool> condition)
        {
            foreach (var item in items)
            {
                // Stops at the first match, so later items are neither tested nor enumerated.
                if (condition(item))
                {
                    return item;
                }
            }

            // An empty sequence or no match gives None.
            return None;
        }

        /// <summary>
        /// Returns true if the option's value passes the predicate, or if the option is None.
        /// </summary>
        [DebuggerStepThrough]
        public static bool IsNoneOr<T>(this Option<T> option, Func<T, bool> predicate) =>
            option.Match(predicate, () => true);

        /// <summary>
        /// Exists with none basically means that it does not return none 
        /// or passes the _predicate_ if it returns some.
        /// </summary>
        [DebuggerStepThrough]
        public static bool ExistsOrNone<A>(this Option<A> option, Func<A, bool> predicate) =>
            option.BiExists(predicate, () => true);

        /// <summary>
        /// If <c>None</c> returns an empty enumerable, otherwise returns the flattened enumerable.
        /// E.g. <c>[[]] -> []</c>
        /// </summary>
        [DebuggerStepThrough]
        public static IEnumerable<A> Flatten<A>(this Option<List<A>> option) =>
            ((IEnumerable<List<A>>)option).Bind(identity);
        
        /// <summary>
        /// The option is viewed as a sequence of zero or one collection, and Bind(identity) yields
        /// that collection's items: Some of [1, 2] gives 1, 2, and None gives nothing.
        /// </summary>
        [DebuggerStepThrough]
        public static IEnumerable<A> Flatten<A>(this Option<IList<A>> option) =>
            ((IEnumerable<IList<A>>)option).Bind(identity);
        
        [DebuggerStepThrough]
        public static IEnumerable<A> Flatten<A>(this Option<System.Collections.Generic.HashSet<A>> option) =>
            ((IEnumerable<System.Collections.Generic.HashSet<A>>)option).Bind(identity);

        public static IEnumerable<A> Flatten<A>(this Option<IEnumerable<A>> option) =>
            ((IEnumerable<IEnumerable<A>>)option).Bind(identity);

        /// <summary>
        /// Unlike Map, a null result from func becomes None instead of Some holding null.
        /// </summary>
        [DebuggerStepThrough]
        public static Option<B> MapSafe<A, B>(this Option<A> option, Func<A, B> func) =>
            option.Bind(a => Optional(func(a)));

        /// <summary>
        /// Unwraps the nullable: a null result gives None and 2.5 gives Some(2.5) as a plain
        /// double.
        /// </summary>
        [DebuggerStepThrough]
        public static Option<double> MapSafe<A>(this Option<A> option, Func<A, double?> func) =>
            option.Bind(a => Optional(func(a)));

        /// <summary>
        /// The alternative is built by the caller before the call; the Func overload below runs it
        /// only when the option is None.
        /// </summary>
        [DebuggerStepThrough]
        public static Option<A> OrElse<A>(this Option<A> option, Option<A> alternative) =>
            option.Match(x => x, () => alternative);

        [DebuggerStepThrough]
        public static Option<A> OrElse<A>(this Option<A> option, Func<Option<A>> alternative) =>
            option.Match(x => x, alternative);

        /// <summary>
        /// The alternative task is started only for None; Some is returned as an already completed
        /// result.
        /// </summary>
        [DebuggerStepThrough]
        public static Task<Option<A>> OrElseAsync<A>(this Option<A> option, Func<Task<Option<A>>> alternative) =>
            option.MatchAsync<A, Option<A>>(x => x, alternative);

        [DebuggerStepThrough]
        public static Option<DateTime> ParseDateTime(this string value)
        {
            DateTime out_;
            if (!DateTime.TryParse(value, out out_))
            {
                return None;
            }

            return Optional(out_);
        }

        [DebuggerStepThrough]
        public static Option<DateTime> ParseDateTimeExact(this string value, string format)
        {
            DateTime out_;
            // The text must match the format exactly: with "yyyyMMdd", any separator or missing
            // digit gives None.
            if (!DateTime.TryParseExact(value, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out out_))
            {
                return None;
            }

            return Optional(out_);
        }

        [DebuggerStepThrough]
        public static Option<double> ParseDouble(this string value)
        {
            double out_;
            // Uses the current culture, so whether "1,5" parses as one and a half depends on the
            // machine's settings.
            if (!Double.TryParse(value, out out_))
            {
                return None;
            }

            return Optional(out_);
        }

        [DebuggerStepThrough]
        public static Option<Int32> ParseInt(this string value)
        {
            Int32 out_;
            // Out-of-range text such as "3000000000" fails to parse and gives None.
            if (!Int32.TryParse(value, out out_))
            {
                return None;
            }

            return Optional(out_);
        }

        [DebuggerStepThrough]
        public static Option<Boolean> ParseBool(this string value)
        {
            Boolean out_;
            // Accepts "true" or "false" in any case; "1" or "yes" gives None.
            if (!Boolean.TryParse(value, out out_))
            {
                return None;
            }

            return Optional(out_);
        }

        [DebuggerStepThrough]
        public static Option<T> ParseEnum<T>(this string value, bool ignoreCase)
            where T : struct
        {
            T out_;
            // Enum.TryParse also accepts numeric text, so "5" parses even when no member has that
            // value.
            if (!Enum.TryParse(value, ignoreCase, out out_))
            {
                return None;
            }

            return Optional(out_);
        }

        [DebuggerStepThrough]
        public static Option<Unit> Predicating(this bool predicate) =>
            predicate ? Some(unit) : None;

        private static async Task<Either<L, Option<R>>> Combine<L, R>(OptionAsync<R> optionAsync)
        {
            // Awaits the async option and wraps it whole as Right, so None stays Right(None)
            // rather than becoming Left.
            return Right<L, Option<R>>(await optionAsync.ToOption());
        }

        [DebuggerStepThrough]
        public static EitherAsync<L, Option<R>> ToEitherRight<L, R>(this OptionAsync<R> optionAsync)
        {
            // ToAsync turns the Task of Either into an EitherAsync.
            return Combine<L, R>(optionAsync).ToAsync();
        }

        [DebuggerStepThrough]
        public static T[] ToNetArray<T>(this Option<T> option)
        {
            return option.Match(x => new T[] { x }, () => new T[] { });
        }

        [DebuggerStepThrough]
        public static Either<T, Unit> ToLeft<T>(this Option<T> left) => left.ToLeft(unit);

        /// <summary>
        /// ToEither puts Some on the Right and the fallback on the Left; Swap reverses that, so
        /// Some(x) gives Left(x) and None gives Right(right).
        /// </summary>
        [DebuggerStepThrough]
        public static Either<L, R> ToLeft<L, R>(this Option<L> left, R right) => left.ToEither(right).Swap();

        /// <summary>
        /// Same flip as ToLeft, with None giving Right(unit) inside an EitherAsync.
        /// </summary>
        [DebuggerStepThrough]
        public static EitherAsync<T, Unit> ToLeftAsync<T>(this Option<T> left) => left.ToEitherAsync(unit).Swap();

        [DebuggerStepThrough]
        public static void WhenNone<A>(this Option<A> option, Action whenNone)
        {
            // The Some branch does nothing; only None triggers the action.
            option.Match(x => { }, whenNone);
        }

        [DebuggerStepThrough]
        public static Option<Guid> ParseGuid(this string value)
        {
            Guid result;
            if (!Guid.TryParse(value, out result))
            {
                return None;
            }

            return Optional(result);
        }

        [DebuggerStepThrough]
        public static T ValueExceptional<T>(this Option<T> option)
        {
            // Throws InvalidOperationException on None instead of returning a default.
            return option.IfNone(() => throw new InvalidOperationException("Expected Some but was None"));
        }

        [DebuggerStepThrough]
        public static Validation<TFail, TSuccess> ToValidation<TFail, TSuccess>(this Option<TSuccess> option, Func<TFail> failFunc)
        {
            // failFunc runs only on None, so building the failure costs nothing when a value is
            // present.
            return option.Match(
                Some: Success<TFail, TSuccess>,
                None: () => Fail<TFail, TSuccess>(failFunc()));
        }

    }
}
