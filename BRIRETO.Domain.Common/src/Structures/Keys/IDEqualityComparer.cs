/*
 * Treats items as equal when the delegate extracts the same ID, and uses that ID as the hash, so
 * equal items always hash alike.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Domain.Common.Structures.Keys
{
	public class IDEqualityComparer<T> : IEqualityComparer<T>
	{
		private readonly Func<T, int> _getID;

		public IDEqualityComparer(Func<T, int> getID)
		{
			_getID = getID;
		}

		public bool Equals(T x, T y)
		{
			return _getID(x) == _getID(y);
		}

		public int GetHashCode(T obj)
		{
			return _getID(obj);
		}
	}
}
