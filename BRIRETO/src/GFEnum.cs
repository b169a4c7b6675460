using System;

namespace BRIRETO
{
    /// <summary>Typed helpers over System.Enum for any enum type T (no struct constraint, so generic callers can use them).</summary>
    public static class GFEnum
    {
        public static bool IsDefined<T>(T value) => Enum.IsDefined(typeof(T), value);
    }

    public static class GFEnum<T>
    {
        public static T[] GetValues() => (T[])Enum.GetValues(typeof(T));

        public static T Parse(string value) => (T)Enum.Parse(typeof(T), value);

        public static T ParseNoCase(string value) => (T)Enum.Parse(typeof(T), value, true);

        public static bool TryParse(string value, bool ignoreCase, out T result)
        {
            try
            {
                result = (T)Enum.Parse(typeof(T), value, ignoreCase);
                return true;
            }
            catch (Exception e) when (e is ArgumentException || e is OverflowException)
            {
                result = default(T);
                return false;
            }
        }
    }
}
