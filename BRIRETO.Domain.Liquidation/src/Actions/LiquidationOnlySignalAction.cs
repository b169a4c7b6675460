/*
 * Puts every account that is not locked into liquidation-only through the account locker, with a
 * reason naming the signal.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Liquidation.Data;
using BRIRETO.Domain.Liquidation.Values;

namespace BRIRETO.Domain.Liquidation.Actions
{
    public class LiquidationOnlySignalAction : FilteredAccountsSignalAction
    {
        public LiquidationOnlySignalAction(ISignal signal, 
                                           IAccountSummaryHolder holder,
                                           IAccountLocker locker) 
            : base(signal, holder, locker)
        {

        }

        /// <summary>
        /// Accounts already LiquidationOnly also pass this filter and are set again; only Locked
        /// accounts are excluded.
        /// </summary>
        protected override IEnumerable<IAccount> FilteredAccounts => Accounts.Where(a => AccountSummaryHolder.Summarize(a).RiskLimitsType != RiskLimitsType.Locked);

        protected override void Action(IEnumerable<IAccount> accounts)
        {
            // Signal is turned into text by string interpolation, so the reason shows whatever its
            // string form is.
            AccountLocker.SetLiquidationOnly(accounts, false, 
                $"Liquidation only due to {Signal}");
        }

    }
}
