/*
 * Selects accounts whose summarized risk limits are liquidation-only and clears that restriction
 * on them through the account locker, recording a reason that embeds the signal's text.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Liquidation.Data;
using BRIRETO.Domain.Liquidation.Values;

namespace BRIRETO.Domain.Liquidation.Actions
{
    public class ClearLiquidationOnlySignalAction : FilteredAccountsSignalAction
    {
        public ClearLiquidationOnlySignalAction(ISignal signal, 
                                                IAccountSummaryHolder holder,
                                                IAccountLocker locker)
            : base(signal, holder, locker)
        {

        }

        /// <summary>
        /// Lazy Where query: Summarize runs again for every account each time the sequence is
        /// enumerated, so the result reflects the summaries at that moment.
        /// </summary>
        protected override IEnumerable<IAccount> FilteredAccounts => Accounts.Where(a => AccountSummaryHolder.Summarize(a).RiskLimitsType == RiskLimitsType.LiquidationOnly);

        protected override void Action(IEnumerable<IAccount> accounts)
        {
            AccountLocker.ClearLiquidationOnly(accounts, false, 
                $"Liquidation cleared due to {Signal}");
        }
    }
}
