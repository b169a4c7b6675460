using System;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO
{
    public static class ValidationExtensions
    {
        /// <summary>
        /// Match on a Validation
        /// </summary>
        public static Option<R> ToOption<L, R>(
            this Validation<L, R> validation,
            Action<L> consumeLeft)
        {
            var result = Option<R>.None;
            validation.Match(r => { result = Some(r); }, l => l.ForEach(consumeLeft));
            return result;
        }

        /// <summary>
        /// Match on a Validation
        /// </summary>
        public static Option<R> ToOption<L, R>(
            this Validation<L, R> validation,
            Func<L, Unit> consumeLeft)
        {
            var result = Option<R>.None;
            validation.Match(r => { result = Some(r); }, l => l.ForEach(l_ => consumeLeft(l_)));
            return result;
        }

        /// <summary>
        /// Perform the whenValue action if there is is no error.  Returns the
        /// same validation.  The error values are still exposed as well regardless
        /// if the action was performed
        /// </summary>
        public static Validation<L, R> Then<L, R>(
            this Validation<L, R> validation,
            Action<R> whenValue)
        {
            validation.IfSuccess(whenValue);
            return validation;
        }
    }
}
