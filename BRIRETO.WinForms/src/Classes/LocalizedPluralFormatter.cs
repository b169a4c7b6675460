using System;
using System.Globalization;

namespace BRIRETO.WinForms.Classes
{
    /// <summary>How many of something a plural word stands for.</summary>
    public enum PluralCategories
    {
        One,
        Other
    }

    /// <summary>Formats "{0:day}" as the localized word in the form the number asks for: 1 day, 2 days.
    /// A PluralCategories value picks the form directly; a plain "{0}" formats the number as usual.</summary>
    public class LocalizedPluralFormatter : IFormatProvider, ICustomFormatter
    {
        public object GetFormat(Type formatType) => formatType == typeof(ICustomFormatter) ? this : null;

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format))
                return arg is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : arg?.ToString() ?? string.Empty;
            var one = arg is PluralCategories category
                ? category == PluralCategories.One
                : arg != null && IsOne(arg);
            return Resources.Localize(one ? format : Plural(format));
        }

        private static bool IsOne(object arg)
        {
            try
            {
                return Math.Abs(Convert.ToDouble(arg, CultureInfo.InvariantCulture)) == 1;
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException)
            {
                return false;
            }
        }

        private static string Plural(string word)
        {
            if (word.EndsWith("y") && word.Length > 1 && "aeiou".IndexOf(word[word.Length - 2]) < 0)
                return word.Substring(0, word.Length - 1) + "ies";
            if (word.EndsWith("s") || word.EndsWith("x") || word.EndsWith("ch") || word.EndsWith("sh"))
                return word + "es";
            return word + "s";
        }
    }
}
