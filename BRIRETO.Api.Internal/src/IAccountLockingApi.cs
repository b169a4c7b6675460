/*
 * Declares bulk locking operations over a set of accounts, each carrying a compliance flag and a
 * free-text comment.
 */
using System.Collections.Generic;
using BRIRETO.Api.Accounts;

namespace BRIRETO.Api.Internal {

    public interface IAccountLockingApi {
        /// <summary>
        /// Only Lock takes isFinalLock; Unlock and both liquidation-only calls have no such
        /// argument.
        /// </summary>
        void Lock(IEnumerable<AccountID> accounts, bool isFinalLock, bool compliance, string comment);
        void Unlock(IEnumerable<AccountID> accounts, bool compliance, string comment);
        void SetLiquidationOnly(IEnumerable<AccountID> accounts, bool compliance, string comment);
        void ClearLiquidationOnly(IEnumerable<AccountID> accounts, bool compliance, string comment);
    }
}
