/*
 * Declares bulk operations that lock, unlock, set and clear liquidation-only on a set of
 * contracts, each carrying a compliance flag and comment.
 */
using System.Collections.Generic;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Internal {

    public interface IContractLockingApi {
        void Lock(IEnumerable<ContractID> account, bool compliance, string comment);
        void Unlock(IEnumerable<ContractID> account, bool compliance, string comment);
        void SetLiquidationOnly(IEnumerable<ContractID> account, bool compliance, string comment);
        void ClearLiquidationOnly(IEnumerable<ContractID> account, bool compliance, string comment);
    }
}
