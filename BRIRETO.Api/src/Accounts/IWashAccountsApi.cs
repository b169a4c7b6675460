/*
 * Offers the same three lookups as IAccountsApi, but for wash accounts.
 */
using System.Collections.Generic;

namespace BRIRETO.Api.Accounts
{
    public interface IWashAccountsApi
    {
        IReadOnlyList<IAccount> Get();
        IAccount Get(AccountID id);
        IAccount Get(string name);
    }
}
