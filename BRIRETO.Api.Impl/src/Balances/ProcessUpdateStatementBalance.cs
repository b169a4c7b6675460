/*
 * Applies incoming statement balance messages to their account, following the same path as cash
 * balances. It looks up the account first, and then the currency only if the account was found.
 * The first lookup error is logged and processing stops. When the account reports a changed
 * statement balance, the balance-changed raise is passed to the caller's defer callback instead of
 * running at once. ProcessInit supplies a no-op callback, so initial statements raise no events.
 */
using System;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Balances
{
    class ProcessUpdateStatementBalance : IProcessUpdateStatementBalance
    {
        private readonly IAccounts _accounts;
        /// <summary>
        /// The Impl currency registry, named in full. Lookups go through its Get with a CurrencyID.
        /// </summary>
        private readonly BRIRETO.Api.Impl.Currencies.ICurrencies _currencies;
        private readonly IRaiseBalanceChangedEvent _raiseBalanceChangedEvent;
        private readonly IApiLog _log;

        public ProcessUpdateStatementBalance(IAccounts accounts, BRIRETO.Api.Impl.Currencies.ICurrencies currencies, IRaiseBalanceChangedEvent raiseBalanceChangedEvent, IApiLog log)
        {
            _accounts = accounts;
            _currencies = currencies;
            _raiseBalanceChangedEvent = raiseBalanceChangedEvent;
            _log = log;
        }

        public void ProcessInit(StatementBalanceMsg statement)
        {
            // The empty defer callback drops the raise, so initialising statements does not notify
            // subscribers.
            Process(statement, a => { });
        }

        public void Process(StatementBalanceMsg statement, Action<Action> defer)
        {
            // The currency lookup runs only inside the account branch. Failures log errs.Head,
            // which is the only error, since each lookup yields at most one.
            AcquireAccount(statement)
                .Match(account
                        => AcquireCurrency(statement).Match(
                            currency =>
                            {
                                UpdateBalance(account, currency, statement, defer);
                            },
                            errs => _log.LogCore(errs.Head)),
                    errs => _log.LogCore(errs.Head));
        }

        private void UpdateBalance(Account account, ICurrency currency, StatementBalanceMsg statement, Action<Action> defer)
        {
            // No event is queued unless the account says the statement balance actually changed.
            if (account.UpdateStatementBalance(currency, statement))
            {
                // Deferring lets the caller batch or delay raises, for example until a whole
                // message set has been processed.
                defer(() => { RaiseBalanceChangedEvent(account, currency); });
            }
        }

        private Validation<string, Account> AcquireAccount(StatementBalanceMsg statement)
        {
            // The message includes both IDs so the failing pair can be traced in the log.
            return _accounts.Get(AccountID.Create(statement.AccountID)).ToValidation(
                $"Account not found, balance {statement.AccountID}, {statement.CurrencyID}");
        }

        private Validation<string, ICurrency> AcquireCurrency(StatementBalanceMsg statement)
        {
            return _currencies.Get(CurrencyID.Create(statement.CurrencyID)).ToValidation(
                $"Currency not found, balance {statement.AccountID}, {statement.CurrencyID}");
        }

        private void RaiseBalanceChangedEvent(Account account, ICurrency currency)
        {
            // Subscribers receive the account's client form together with the currency whose
            // balance changed.
            _raiseBalanceChangedEvent.Raise(account.ToClient(), currency);
        }
    }
}
