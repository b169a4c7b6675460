/*
 * Converts whole numbers to and from a short text form with a K, M or B suffix for thousands,
 * millions and billions. Format picks the largest level the magnitude reaches and splits the digit
 * string at that level's power of ten. Parse reverses this with a regex: it scales the integer
 * part by the level and adds the fraction, padded or cut to the level's digit count. Both methods
 * share the Levels table.
 */
namespace BRIRETO.Api.Impl.Strings
{
    using System;
    using System.Collections.Generic;
    using System.Text.RegularExpressions;

    public static class KiloNumberFormatter
    {
        /// <summary>
        /// Matches an optional sign, integer digits, an optional dot with digits and an optional
        /// suffix. Parse upper-cases the input first, so lowercase suffixes match too. At least one
        /// integer digit is required, so ".5K" does not match.
        /// </summary>
        private static readonly Regex Regex = new Regex(@"^([+-])?(\d+?)(\.(\d+?))?([BMK])?$");

        /// <summary>
        /// Ordered largest first because both lookups take the first match; for GetLevel(long) that
        /// makes 2500000 pick M rather than K.
        /// </summary>
        private static readonly List<Level> Levels = new List<Level>
        {
            new Level(9, "B"), 
            new Level(6, "M"), 
            new Level(3, "K")
        };

        private class Level
        {
            public readonly int   DigitCount;
            public readonly string  Symbol;
            public readonly long    Value;

            public Level(int digitCount, string symbol)
            {
                Value      = (long)Math.Pow(10, digitCount);
                DigitCount = digitCount;
                Symbol     = symbol;
            }
        }

        public static string Format(long value)
        {
            // Magnitudes below 1000 have no level and print as plain digits; long.MinValue makes
            // Math.Abs throw OverflowException in GetLevel.
            var level = GetLevel(value);
            if (level == null)
                return value.ToString();

            var    absValue = Math.Abs(value).ToString();
            string sign     = value < 0 ? @"-" : string.Empty;
            // Example: 1500 at level K gives "1500", intLen 1, intPart "1" and fracPart "500"
            // trimmed to "5", so "1.5K"; 2000 trims to an empty fraction and yields "2K".
            int    intLen   = absValue.Length - level.DigitCount;

            string intPart  = absValue.Substring(0, intLen);
            string fracPart = absValue.Substring(intLen).TrimEnd('0');

            return $@"{sign}{intPart}{(fracPart.Length > 0 ? "." + fracPart : string.Empty)}{level.Symbol}";
        }

        private static Level GetLevel(string symbol)
        {
            if (string.IsNullOrEmpty(symbol))
                return null;
            symbol = symbol.ToUpperInvariant();
            return Levels.Find(level => level.Symbol == symbol);
        }

        private static Level GetLevel(long value) => Levels.Find(level => Math.Abs(value) >= level.Value);

        public static long? Parse(string s)
        {
            if (string.IsNullOrEmpty(s))
                return null;

            var m = Regex.Match(s.ToUpperInvariant());
            if (!m.Success)
                return null;

            string sign      = m.Groups[1].Value;
            string intPart   = m.Groups[2].Value;
            string fracPart  = m.Groups[4].Value;
            string levSymbol = m.Groups[5].Value;

            // Integer parts too large for long fail TryParse and give null.
            if (!long.TryParse(sign + intPart, out long result))
                return null;

            var level = GetLevel(levSymbol);
            if (level == null)
                return result;

            result *= level.Value;
            if (fracPart.Length == 0)
                return result;

            // The fraction is read as digits of the level: "1.5K" pads "5" to "500", giving 1000 +
            // 500 = 1500, while "1.23456K" cuts to "234", giving 1234.
            if (fracPart.Length > level.DigitCount)
                fracPart = fracPart.Substring(0, level.DigitCount);
            else
                fracPart = fracPart.PadRight(level.DigitCount, '0');

            // The sign is prefixed again so a negative value moves further from zero: "-1.5K"
            // gives -1000 + -500 = -1500.
            return result + long.Parse(sign + fracPart);
        }
    }
}
