/*
 * Pairs members of two enum types that share a name, building the map once per type pair in a
 * static field. Map converts in either direction. For an enum with the Flags attribute, each
 * member whose flag is set in the input is mapped on its own, and the results are OR-ed together.
 */
using System;
using System.Linq;
using BRIRETO.Collections.Dictionaries;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Domain.Common.Structures
{
	public static class EnumMap<TLeft, TRight> where TLeft : struct where TRight : struct
	{
		private static readonly BidirectionalMap<TLeft, TRight> _map = MapEnums<TLeft, TRight>();

		public static TLeft Map(TRight right) => IsFlags<TRight>() ? MapFlag(right, r => _map.Lookup(r).ValueUnsafe()) : _map.Lookup(right).ValueUnsafe();

		public static TRight Map(TLeft left) => IsFlags<TLeft>() ? MapFlag(left, l => _map.Lookup(l).ValueUnsafe()) : _map.Lookup(left).ValueUnsafe();

		private static bool IsFlags<T>() => typeof(T).IsDefined(typeof(FlagsAttribute), false);

		/// <summary>
		/// HasFlag is true for a zero-valued member, so such a member is always among the mapped
		/// values.
		/// </summary>
		private static B MapFlag<A, B>(A key, Func<A, B> mapValue)
			where A : struct
			where B : struct
			=> GFEnum<A>.GetValues().Where(v => ((Enum) (object) key).HasFlag((Enum) (object) v)).Select(mapValue).Aggregate((a, b) => Or<B>((Enum) (object) a, (Enum) (object) b));

		/// <summary>
		/// Combines through UInt64 when the enum's underlying type is ulong and through Int64 for
		/// every other type.
		/// </summary>
		private static T Or<T>(Enum a, Enum b) => (Enum.GetUnderlyingType(a.GetType()) != typeof(ulong)) ? (T) Enum.ToObject(a.GetType(), Convert.ToInt64(a) | Convert.ToInt64(b)) : (T) Enum.ToObject(a.GetType(), Convert.ToUInt64(a) | Convert.ToUInt64(b));

		private static BidirectionalMap<A, B> MapEnums<A, B>() where A : struct where B : struct
		{
			var result = new BidirectionalMap<A, B>();

			foreach (var typeA in GFEnum<A>.GetValues())
			{
				foreach (var typeB in GFEnum<B>.GetValues())
				{
					// Members without a same-named counterpart are left out. The ContainsKey check
					// keeps the first match for a member, so a later duplicate name does not
					// overwrite it.
					if (typeA.ToString() == typeB.ToString() && !result.ContainsKey(typeA))
						result[typeA] = typeB;
				}
			}

			return result;
		}
	}
}
