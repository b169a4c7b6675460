/*
 * Replaces all account state from the initial account message batch. It clears the regular and
 * wash stores, then creates a domain Account for every non-null message. Wash-type accounts go to
 * the wash store and all others go to the regular store. Once every account is added, the full
 * batch goes to the linker, so a parent that appears later in the batch than its child is already
 * stored when linking runs.
 */
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Accounts.Wash;
using BRIRETO.Api.Impl.ClearingHouses;
using BRIRETO.Api.Impl.Currencies;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Msgs.Accounts;
using BRIRETO.Api.Options;
using BRIRETO.Api.Values.Accounts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Api.Impl.Accounts
{
    internal class ProcessAccounts : IProcessAccounts
    {
        private readonly IAccounts _accounts;
        private readonly IWashAccounts _washAccounts;
        private readonly ILinkAccounts _linkAccounts;
        private readonly IClearingHouses _clearingHouses;
        private readonly ICurrencies _currencies;
        private readonly IOptionsPLModeStore _optionsPlModeStore;
        private readonly IApiLog _log;

        public ProcessAccounts(IAccounts accounts, IWashAccounts washAccounts, ILinkAccounts linkAccounts,
            IClearingHouses clearingHouses, ICurrencies currencies, IOptionsPLModeStore optionsPlModeStore,
            IApiLog log)
        {
            _accounts = accounts;
            _washAccounts = washAccounts;
            _linkAccounts = linkAccounts;
            _clearingHouses = clearingHouses;
            _currencies = currencies;
            _optionsPlModeStore = optionsPlModeStore;
            _log = log;
        }

        public void ProcessInit(IReadOnlyList<AccountMsg> accountMsgs)
        {
            // Clearing first makes each call a full replacement: accounts missing from the new
            // batch are gone afterwards.
            _accounts.Clear();
            _washAccounts.Clear();

            accountMsgs
                .NotNull()
                .ForEach(AddAccount);

            // Linking must come after all adds, since Link looks up both child and parent accounts
            // in the store.
            _linkAccounts.Link(accountMsgs.NotNull().ToList());
        }

        private void AddAccount(AccountMsg accountMsg)
        {
            // An unknown clearing ID throws and ends the whole batch. Accounts added before that
            // point stay, and later messages and linking are never processed.
            _clearingHouses.Get(ClearingHouseID.Create(accountMsg.ClearingID))
                .Match(
                    clearingHouse =>
                    {
                        if (accountMsg.Type == AccountType.Wash) _washAccounts.Add(Create(accountMsg, clearingHouse));
                        else _accounts.Add(Create(accountMsg, clearingHouse));
                    },
                    () =>
                    {
                        throw new InvalidOperationException(
                            $"No Clearing House found with ID {accountMsg.ClearingID}");
                    }
                );
        }

        /// <summary>
        /// Every account starts without a trader, and the options P&amp;L mode is read through the
        /// store each time the account asks for it.
        /// </summary>
        private Account Create(AccountMsg accountMsg, Api.ClearingHouses.ClearingHouse clearingHouse)
        {
            return CreateAccount.Create(
                accountMsg,
                LanguageExt.Prelude.None,
                clearingHouse,
                _currencies.Get(CurrencyID.Create(accountMsg.BaseCurrencyID)).IfNone(_currencies.Default),
                _currencies.Default,
                () => _optionsPlModeStore.Get(),
                _log);
        }
    }
}
