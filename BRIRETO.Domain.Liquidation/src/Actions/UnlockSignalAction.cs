/*
 * Unlocks accounts whose summarized risk limits are Locked, passing the locker a reason that names
 * the triggering signal.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Liquidation.Data;
using BRIRETO.Domain.Liquidation.Values;

namespace BRIRETO.Domain.Liquidation.Actions
{
    public class UnlockSignalAction : FilteredAccountsSignalAction
    {
        public UnlockSignalAction(ISignal signal, 
                                  IAccountSummaryHolder holder,
                                  IAccountLocker locker) 
            : base(signal, holder, locker)
        {

        }

        /// <summary>
        /// Exact match on Locked: accounts that are LiquidationOnly or under any other limit type
        /// are left out of this action.
        /// </summary>
        protected override IEnumerable<IAccount> FilteredAccounts => Accounts.Where(a => AccountSummaryHolder.Summarize(a).RiskLimitsType == RiskLimitsType.Locked);

        protected override void Action(IEnumerable<IAccount> accounts)
        {
            AccountLocker.Unlock(accounts, false, 
                $"Unlocked due to {Signal}");
        }

    }
}
