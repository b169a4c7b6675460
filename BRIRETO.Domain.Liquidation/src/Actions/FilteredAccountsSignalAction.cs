/*
 * Base for signal actions that act on a set of accounts chosen by each subclass. Execute passes
 * FilteredAccounts, with duplicates removed by Distinct, to the abstract Action.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Liquidation.Data;

namespace BRIRETO.Domain.Liquidation.Actions
{
    public abstract class FilteredAccountsSignalAction : SignalAction
    {
        protected readonly IAccountSummaryHolder AccountSummaryHolder;
        protected readonly IAccountLocker AccountLocker;

        protected FilteredAccountsSignalAction(ISignal signal, IAccountSummaryHolder holder, IAccountLocker locker)
            : base(signal)
        {
            AccountSummaryHolder = holder;
            AccountLocker = locker;
        }

        protected abstract IEnumerable<IAccount> FilteredAccounts { get; }

        public override void Execute()
        {
            // Distinct uses default account equality, so an account listed twice is handed to
            // Action once.
            Action(FilteredAccounts.Distinct());
        }

        protected abstract void Action(IEnumerable<IAccount> accounts);
    }
}
