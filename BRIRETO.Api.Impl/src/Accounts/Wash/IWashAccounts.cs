/*
 * Store for wash-type accounts kept apart from regular accounts, with lookups by ID or account
 * number, a count, adding and clearing but no removal.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Impl.Positions;
using System.Collections.Generic;
using Option = LanguageExt.Option<BRIRETO.Api.Impl.Accounts.Account>;

namespace BRIRETO.Api.Impl.Accounts.Wash
{
    internal interface IWashAccounts
    {
        IReadOnlyList<Account> Get();
        Option Get(AccountID id);
        Option Get(string accountNumber);
        int Count();
        void Add(Account account);
        void Clear();
    }
}
