/*
 * Stores accounts so that each one can be found either by its AccountID or by its Spec string.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Impl.Utils.Structures;


namespace BRIRETO.Api.Impl.Accounts
{
	class AccountList : DoubleKeyedDictionary<AccountID, string, Account>
	{
		internal void Add(Account account)
		{
			Add(account.ID, account.Spec, account);
		}
	}
}
