using System;
using System.Collections;
using LanguageExt;

namespace BRIRETO
{
    /// <summary>Calls the code makes that LanguageExt.Core 3.4.13 lacks.</summary>
    public static class LanguageExtExtensions
    {
        /// <summary>Some(value), or None when value is null.</summary>
        public static Option<A> Optional<A>(this A value) => Prelude.Optional(value);

        public static Option<A> Optional<A>(this A? value) where A : struct => Prelude.Optional(value);

        public static Option<A> Some<A>(this A value) => Prelude.Some(value);

        public static Either<R, L> Swap<L, R>(this Either<L, R> either) =>
            either.Match(Right: r => Prelude.Left<R, L>(r), Left: l => Prelude.Right<R, L>(l));

        public static EitherAsync<R, L> Swap<L, R>(this EitherAsync<L, R> either) =>
            either.Match(Right: r => Prelude.Left<R, L>(r), Left: l => Prelude.Right<R, L>(l)).ToAsync();

        /// <summary>The right value as Some; a left value goes to consumer and gives None.</summary>
        public static Option<R> ConsumeLeft<L, R>(this Either<L, R> either, Action<L> consumer) =>
            either.Match(Right: Prelude.Some, Left: l => { consumer(l); return Option<R>.None; });

        /// <summary>The left value as Some; a right value goes to consumer and gives None.</summary>
        public static Option<L> ConsumeRight<L, R>(this Either<L, R> either, Action<R> consumer) =>
            either.Match(Right: r => { consumer(r); return Option<L>.None; }, Left: Prelude.Some);

        /// <summary>The first item, or null when there is none.</summary>
        public static object FirstOrNull(this IEnumerable items)
        {
            foreach (var item in items)
                return item;
            return null;
        }
    }
}
