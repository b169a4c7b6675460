/*
 * Combines hash codes by starting at 17 and, for each item, multiplying by 23 and adding the
 * item's hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Domain.Common.HashTools
{
	public static class HashCode
	{
		public static int Generate(bool ignoreNulls = true, params object[] objs)
		{
			var result = 17;
			foreach (var obj in objs)
			{
				// With ignoreNulls false, a null still multiplies the running value:
				// Generate(false, null) gives 17*23 = 391, while Generate(true, null) gives 17.
				if (!ignoreNulls || obj != null) result = result * 23 + (obj?.GetHashCode() ?? 0);
			}

			return result;
		}

		public static int Generate<T>(IEnumerable<T> items) => items.NotNull().Aggregate(17, (current, obj) => current * 23 + obj.GetHashCode());
	}
}
