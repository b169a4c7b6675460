/*
 * Does for contracts what the account locking class does for accounts. Each method wraps every
 * contract ID in a RiskLimitOwner and passes the list to ISubmitRiskAdminRequest, varying only
 * approve and isLock. isFinalLock is always false.
 */
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Risk;
using BRIRETO.Api.Msgs.Risk;
using System.Linq;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.Contracts;

namespace BRIRETO.Api.Internal.Impl
{
    class ContractLockingApi : IContractLockingApi
    {
        private readonly ISubmitRiskAdminRequest _submitRiskAdminRequest;

        public ContractLockingApi(ISubmitRiskAdminRequest submitRiskAdminRequest)
        {
            _submitRiskAdminRequest = submitRiskAdminRequest;
        }

        /// <summary>
        /// The contract ID's Value goes in the second RiskLimitOwner argument, whereas accounts use
        /// the seventh. The parameter is named accounts but holds ContractID values. ToList
        /// enumerates it once before Submit, and a null sequence makes Select throw.
        /// </summary>
        public void Lock(IEnumerable<ContractID> accounts, bool compliance, string comment) =>
            _submitRiskAdminRequest.Submit(
                accounts.Select(a => new RiskLimitOwner(0, a.Value, null, null, null, null, null, null, null, false)).ToList(), 
                approve: false, 
                isLock: true, 
                compliance: compliance, 
                isFinalLock: false, 
                comment: comment);

        public void Unlock(IEnumerable<ContractID> accounts, bool compliance, string comment) =>
            _submitRiskAdminRequest.Submit(
                accounts.Select(a => new RiskLimitOwner(0, a.Value, null, null, null, null, null, null, null, false)).ToList(), 
                approve: false, 
                isLock: false, 
                compliance: compliance, 
                isFinalLock: false, 
                comment: comment);

        /// <summary>
        /// Here approve and isLock are both true. ClearLiquidationOnly below sends approve true
        /// with isLock false, while Lock and Unlock send approve false with isLock true and false
        /// respectively.
        /// </summary>
        public void SetLiquidationOnly(IEnumerable<ContractID> accounts, bool compliance, string comment) =>
            _submitRiskAdminRequest.Submit(
                accounts.Select(a => new RiskLimitOwner(0, a.Value, null, null, null, null, null, null, null, false)).ToList(), 
                approve: true, 
                isLock: true, 
                compliance: compliance, 
                isFinalLock: false, 
                comment: comment);

        public void ClearLiquidationOnly(IEnumerable<ContractID> accounts, bool compliance, string comment) =>
            _submitRiskAdminRequest.Submit(
                accounts.Select(a => new RiskLimitOwner(0, a.Value, null, null, null, null, null, null, null, false)).ToList(), 
                approve: true, 
                isLock: false, 
                compliance: compliance, 
                isFinalLock: false, 
                comment: comment);
    }
}
