/*
 * Applies statement balance messages, live through Process with a defer callback for later
 * actions, or during the initial load through ProcessInit.
 */
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using System;

namespace BRIRETO.Api.Impl.Balances
{
    internal interface IProcessUpdateStatementBalance
    {
        void Process(StatementBalanceMsg statement, Action<Action> defer);
        void ProcessInit(StatementBalanceMsg cash);
    }
}
