/*
 * Charges liquidation fees to an account for the positions that were closed.
 */
using System.Collections.Generic;
using BRIRETO.Domain.Liquidation.Data;

namespace BRIRETO.Domain.Liquidation
{
    public interface IChargeFees
    {
        void ChargeLiquidationFees(IAccount account, IEnumerable<IPosition> closedPositions);
    }
}
