using System;
using LanguageExt;

namespace BRIRETO
{
    public static class StringExtensions
    {
        /// <summary>
        /// Try to lookup the element at the index
        /// </summary>
        /// <param name="s"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static Option<char> LookupElementAt(this string s, int index)
        {
            if (s.Length <= index)
                return Option<char>.None;

            return s[index];
        }

        public static string RemovePrefix(this string s, string prefix)
        {
            if (!s.StartsWith(prefix)) return s;
            return s.Substring(prefix.Length);
        }

        public static string Truncate(this string value, int maxlen)
        {
            return value.Substring(0, Math.Min(value.Length, maxlen));
        }
    }
}
