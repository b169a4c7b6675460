using System;

namespace BRIRETO.Clients.WinForms.Classes.Tools.Comparers
{
    public static class Comparison
    {
        /// <summary>Nulls sort first (two nulls are equal); two values go to the comparison.</summary>
        public static int CompareNulls<T>(T x, T y, Func<T, T, int> compare)
        {
            if (x == null) return y == null ? 0 : -1;
            if (y == null) return 1;
            return compare(x, y);
        }
    }
}
