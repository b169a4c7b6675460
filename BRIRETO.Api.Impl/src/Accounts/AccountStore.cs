/*
 * Keeps accounts in memory in an AccountList, where each account is keyed both by its ID and by
 * its Spec string. Get(string accountNumber) looks up that Spec key. Get() copies the values into
 * a new list, so later changes to the store don't change a list that was already returned.
 */
using BRIRETO.Api.Accounts;
using LanguageExt;
using System.Collections.Generic;
using System.Linq;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Accounts
{
	class AccountStore : IAccounts
	{
		readonly AccountList _accounts = new AccountList();

		public IReadOnlyList<Account> Get() => _accounts.Values.ToList();

		public Option<Account> Get(string accountNumber) => _accounts.Get(accountNumber);

		public Option<Account> Get(AccountID id) => _accounts.Get(id);

		public void Add(Account account) => _accounts.Add(account.ID, account.Spec, account);


		/// <summary>
		/// Removal passes both of the account's keys, the same ID and Spec pair that Add stored it
		/// under.
		/// </summary>
		public void Remove(Account account) => _accounts.Remove(account.ID, account.Spec);

		public bool Contains(AccountID id) => _accounts.ContainsKey(id);

		public void Clear() => _accounts.Clear();
	}
}
