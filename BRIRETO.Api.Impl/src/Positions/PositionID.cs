/*
 * Position identifiers. CreateNext takes values from a shared static counter through
 * Interlocked.Increment, so concurrent callers get distinct IDs starting at 1.
 */
using System.Threading;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Positions
{
	internal class PositionID : ID<PositionID>
	{
		internal static int _nextID;

		public PositionID(int id) : base(id)
		{
		}

		public static PositionID Create(int id)
		{
			return new PositionID(id);
		}

		public static PositionID CreateNext()
		{
			return new PositionID(Interlocked.Increment(ref _nextID));
		}
	}
}
