/*
 * Contract-level counterpart of the account locker: lock, unlock and liquidation-only toggles over
 * a set of contracts, each with a compliance flag and comment, without a final-lock option.
 */
using System.Collections.Generic;
using BRIRETO.Domain.Liquidation.Data;

namespace BRIRETO.Domain.Liquidation
{
    public interface IContractLocker
    {
        void Lock(IEnumerable<IContract> account, bool compliance, string comment);
        void Unlock(IEnumerable<IContract> account, bool compliance, string comment);
        void SetLiquidationOnly(IEnumerable<IContract> account, bool compliance, string comment);
        void ClearLiquidationOnly(IEnumerable<IContract> account, bool compliance, string comment);
    }
}
