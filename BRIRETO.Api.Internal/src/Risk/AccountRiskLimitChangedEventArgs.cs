/*
 * Carries the account for both AccountRiskLimitChanged and FrozenRiskLimitChanged in IRiskApi.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Internal.Risk {
    public class AccountRiskLimitChangedEventArgs : GFApiEventArgs {

        public AccountRiskLimitChangedEventArgs(Accounts.IAccount account) {
            Account = account;
        }

        public Accounts.IAccount Account { get; }

    }

}
