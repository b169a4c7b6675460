/*
 * Applies cash balance messages. Process receives a defer callback for scheduling follow-up
 * actions, while ProcessInit handles the initial load without one.
 */
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using System;

namespace BRIRETO.Api.Impl.Balances
{
    internal interface IProcessUpdateBalance
    {
        void Process(CashBalanceMsg cash, Action<Action> defer);
        void ProcessInit(CashBalanceMsg cash);
    }
}
