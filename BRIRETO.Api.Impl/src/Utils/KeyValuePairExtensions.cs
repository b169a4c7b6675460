using System.Collections.Generic;

namespace BRIRETO.Api.Impl
{
    /// <summary>Deconstruction of dictionary entries (<c>foreach (var (key, value) in dictionary)</c>), which .NET Framework lacks.</summary>
    internal static class KeyValuePairExtensions
    {
        public static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}
