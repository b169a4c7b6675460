/*
 * Resolves an account ID by searching regular accounts first and falling back to wash accounts.
 */
using BRIRETO.Api.Accounts;
using LanguageExt;

namespace BRIRETO.Api.Impl.Accounts.Wash
{
    internal class GetAccountOrWash : IGetAccountOrWash
    {
        private readonly IAccounts _accounts;
        private readonly IWashAccounts _washAccounts;

        public GetAccountOrWash(IAccounts accounts, IWashAccounts washAccounts)
        {
            _accounts = accounts;
            _washAccounts = washAccounts;
        }

        public Option<Account> Get(AccountID id) =>
            BRIRETO.OptionExtensions.OrElse(_accounts.Get(id), () => _washAccounts.Get(id));
    }
}
