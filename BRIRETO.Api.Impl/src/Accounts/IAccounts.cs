/*
 * Store for regular domain accounts, with lookups by account number or ID that return None when
 * nothing matches, plus add, remove and clear.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Impl.Positions;
using System.Collections.Generic;
using BRIRETO.Api.Msgs.Accounts;
using Option = LanguageExt.Option<BRIRETO.Api.Impl.Accounts.Account>;

namespace BRIRETO.Api.Impl.Accounts
{
    internal interface IAccounts
    {
        IReadOnlyList<Account> Get();
        Option Get(string accountNumber);
        Option Get(AccountID id);
        void Add(Account account);
        void Remove(Account account);
        bool Contains(AccountID id);
        void Clear();
    }
}
