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

        /// <summary>Writes tab, carriage return and line feed as \t, \r, \n (and a backslash as \\), as resource keys hold them.</summary>
        public static string EscapeControlChars(string value)
        {
            return value?.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        /// <summary>Reads back what EscapeControlChars wrote.</summary>
        public static string UnescapeControlChars(string value)
        {
            if (value == null || value.IndexOf('\\') < 0)
                return value;
            var result = new System.Text.StringBuilder(value.Length);
            for (var i = 0; i < value.Length; i++)
            {
                var c = value[i];
                if (c == '\\' && i + 1 < value.Length)
                {
                    var next = value[++i];
                    result.Append(next == 't' ? '\t' : next == 'r' ? '\r' : next == 'n' ? '\n' : next);
                }
                else
                    result.Append(c);
            }
            return result.ToString();
        }
    }
}
