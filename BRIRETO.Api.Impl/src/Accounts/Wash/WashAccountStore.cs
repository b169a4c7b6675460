/*
 * Wash account store backed by one AccountList, with each member delegating directly to it.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using LanguageExt;

namespace BRIRETO.Api.Impl.Accounts.Wash
{
    internal class WashAccountStore : IWashAccounts
    {
        private readonly AccountList _washAccounts = new AccountList();

        /// <summary>
        /// Copies the values into a new list, so later adds or a Clear do not change a list already
        /// handed out.
        /// </summary>
        public IReadOnlyList<Account> Get() => _washAccounts.Values.ToList();
        public Option<Account> Get(AccountID id) => _washAccounts.Get(id);
        public Option<Account> Get(string accountNumber) => _washAccounts.Get(accountNumber);
        /// <summary>
        /// Returns the number of accounts currently held, and 0 right after Clear.
        /// </summary>
        public int Count() => _washAccounts.Count;
        public void Add(Account account) => _washAccounts.Add(account);
        public void Clear() => _washAccounts.Clear();
    }
}
