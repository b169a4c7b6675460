/*
 * Closes a position and reports it through a completion callback, and selects which of an
 * account's positions should be closed.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Domain.Liquidation.Data;

namespace BRIRETO.Domain.Liquidation
{
    public interface IClosePosition
    {
        void Close(IPosition position, bool andCancelOrders, bool isAdmin, Action<IPosition> onComplete);
        IEnumerable<IPosition> GetPositions(IEnumerable<IPosition> positions, IAccount account);
    }
}
