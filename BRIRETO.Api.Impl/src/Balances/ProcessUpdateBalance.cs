/*
 * Applies incoming cash balance messages to their account. It first looks up the account by ID,
 * and only if that succeeds looks up the currency. A failed lookup is logged as a single error and
 * ends processing. When the account reports that its balance changed, the event raise is handed to
 * the caller's defer callback. ProcessInit passes a no-op callback, so initial loading raises no
 * events.
 */
namespace BRIRETO.Api.Impl.Balances
{
    using System;
    using Accounts;
    using Currencies;
    using Events;
    using BRIRETO.Api.Accounts;
    using BRIRETO.Api.Currencies;
    using BRIRETO.Api.Impl.Logging;
    using LanguageExt;
    using Msgs.Order.Received.Accounts;
    using Utils;
    using static LanguageExt.Prelude;

    class ProcessUpdateBalance : IProcessUpdateBalance
    {
        private readonly IAccounts _accounts;
        private readonly ICurrencies _currencies;
        private readonly IRaiseBalanceChangedEvent _raiseBalanceChangedEvent;
        private readonly IApiLog _log;

        public ProcessUpdateBalance(IAccounts accounts, ICurrencies currencies, IRaiseBalanceChangedEvent raiseBalanceChangedEvent, IApiLog log)
        {
            _accounts = accounts;
            _currencies = currencies;
            _raiseBalanceChangedEvent = raiseBalanceChangedEvent;
            _log = log;
        }

        public void ProcessInit(CashBalanceMsg cash)
        {
            // The empty defer callback discards the raise action, so no balance-changed event
            // fires during initialisation.
            Process(cash, a => { });
        }

        public void Process(CashBalanceMsg cash, Action<Action> defer)
        {
            // The Match calls are nested, so a missing account means the currency is never looked
            // up. Only the first error (Head) is logged.
            AcquireAccount(cash)
                .Match(account
                        => AcquireCurrency(cash).Match(
                            currency =>
                            {
                                UpdateBalance(account, currency, cash, defer);
                            },
                            errs => _log.LogCore(errs.Head)),
                    errs => _log.LogCore(errs.Head));
        }

        private void UpdateBalance(Account account, ICurrency currency, CashBalanceMsg cash, Action<Action> defer)
        {
            // The message's date is passed as well, and the returned bool decides whether anything
            // is raised.
            if (account.UpdateBalance(currency, cash, cash.Date))
            {
                // The raise is wrapped rather than run, letting the caller decide when, or
                // whether, the event fires.
                defer(() => { RaiseBalanceChangedEvent(account, currency); });
            }
        }

        private Validation<string, Account> AcquireAccount(CashBalanceMsg cashBalanceMsg)
        {
            // The error text carries both IDs so the log shows which account and currency pair
            // failed.
            return _accounts.Get(AccountID.Create(cashBalanceMsg.AccountID)).ToValidation(
                $"Account not found, balance {cashBalanceMsg.AccountID}, {cashBalanceMsg.CurrencyID}");
        }

        private Validation<string, ICurrency> AcquireCurrency(CashBalanceMsg cashBalanceMsg)
        {
            return _currencies.Get(CurrencyID.Create(cashBalanceMsg.CurrencyID)).ToValidation(
                $"Currency not found, balance {cashBalanceMsg.AccountID}, {cashBalanceMsg.CurrencyID}");
        }

        private void RaiseBalanceChangedEvent(Account account, ICurrency currency)
        {
            _raiseBalanceChangedEvent.Raise(account.ToClient(), currency);
        }
    }
}
