/*
 * Event data for IAccountsApi.AccountSummaryChanged, naming the account and currency whose summary
 * changed; both are stored as given, without null checks.
 */
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Accounts
{
    public sealed class AccountSummaryChangedEventArgs : GFApiEventArgs
    {
        public AccountSummaryChangedEventArgs(IAccount account, ICurrency currency)
        {
            Account = account;
            Currency = currency;
        }
        public IAccount Account { get; }
        public ICurrency Currency { get; }
    }
}
