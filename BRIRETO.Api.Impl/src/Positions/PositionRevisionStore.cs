/*
 * Hands out increasing revision numbers, the first being one above long.MinValue, and stamps them
 * on positions; each store instance keeps its own counter.
 */
namespace BRIRETO.Api.Impl.Positions
{
	internal class PositionRevisionStore
	{
		internal long CurrentAvgPositionRevision { get; private set; } = long.MinValue;

		internal void IncrementAvgPositionRevision(Position pos)
		{
			pos.Revision = GetNextRevision();
		}

		internal long GetNextRevision()
		{
			long nextRevision = ++CurrentAvgPositionRevision;
			CurrentAvgPositionRevision = nextRevision;
			return nextRevision;
		}
	}
}
