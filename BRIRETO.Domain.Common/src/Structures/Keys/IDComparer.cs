/*
 * Orders items by the integer ID the delegate extracts; IDs 3 and 7 compare as negative.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Domain.Common.Structures.Keys
{
	public class IDComparer<T> : IComparer<T>
	{
		private readonly Func<T, int> _getID;

		public IDComparer(Func<T, int> getID)
		{
			_getID = getID;
		}

		public int Compare(T x, T y)
		{
			return _getID(x).CompareTo(_getID(y));
		}
	}
}
