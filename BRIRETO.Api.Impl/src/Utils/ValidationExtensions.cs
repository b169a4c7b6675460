/*
 * Discards a successful validation's value, so any Validation becomes one that carries Unit while
 * its failures pass through unchanged.
 */
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Utils
{
    public static class ValidationExtensions
    {
        public static Validation<FAIL, Unit> ToUnit<FAIL, SUCCESS>(this Validation<FAIL, SUCCESS> validation)
        {
            return validation.Map(success => unit);
        }
    }
}
