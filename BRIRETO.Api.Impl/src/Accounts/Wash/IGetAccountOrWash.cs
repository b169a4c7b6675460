/*
 * Looks up an account by ID across more than one account store.
 */
using BRIRETO.Api.Accounts;
using LanguageExt;

namespace BRIRETO.Api.Impl.Accounts.Wash
{
    internal interface IGetAccountOrWash
    {
        Option<Account> Get(AccountID id);
    }
}
