/*
 * Operations to lock, unlock, set or clear liquidation-only state on a set of accounts, each with
 * a compliance flag and a comment; only Lock takes a final-lock flag.
 */
using System.Collections.Generic;
using BRIRETO.Domain.Liquidation.Data;

namespace BRIRETO.Domain.Liquidation
{
    public interface IAccountLocker
    {
        void Lock(IEnumerable<IAccount> account, bool isFinalLock, bool compliance, string comment);
        void Unlock(IEnumerable<IAccount> account, bool compliance, string comment);
        void SetLiquidationOnly(IEnumerable<IAccount> account, bool compliance, string comment);
        void ClearLiquidationOnly(IEnumerable<IAccount> account, bool compliance, string comment);
    }
}
