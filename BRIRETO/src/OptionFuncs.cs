using System;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO
{
    public static class OptionFuncs
    {
        /// <summary>
        /// Are the options the same
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <param name="evaluate"></param>
        /// <returns></returns>
        public static bool AreEqual<T>(Option<T> a, Option<T> b, Func<T, T, bool> evaluate)
        {
            if (a.IsNone && b.IsNone) return true;
            if (a.IsNone || b.IsNone) return false;

            return evaluate(a.ValueUnsafe(), b.ValueUnsafe());
        }
    }
}
