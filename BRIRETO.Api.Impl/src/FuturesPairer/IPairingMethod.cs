/*
 * Strategy that applies a sequence of fills and returns the affected positions.
 */
using System.Collections.Generic;
using BRIRETO.Api.Impl.Positions;

namespace BRIRETO.Api.Impl.FuturesPairer
{
    interface IPairingMethod
    {
        IList<Position> AddFills(IEnumerable<PositionFill> fills);
    }
}
