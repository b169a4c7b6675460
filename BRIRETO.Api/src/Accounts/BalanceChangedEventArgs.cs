/*
 * Event data for IAccountsApi.BalanceChanged, naming the account and currency whose balance
 * changed; both are stored as given, without null checks.
 */
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Accounts
{
    public sealed class BalanceChangedEventArgs : GFApiEventArgs
    {
        public BalanceChangedEventArgs(IAccount account, ICurrency currency)
        {
            Account = account;
            Currency = currency;
        }
        public IAccount Account { get; }
        public ICurrency Currency { get; }
    }
}
