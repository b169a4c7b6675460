/*
 * Event data naming the account whose portfolio margin changed; the account is stored without a
 * null check.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Margin
{
    public sealed class PortfolioMarginChangedEventArgs : GFApiEventArgs
    {
        public PortfolioMarginChangedEventArgs(IAccount account)
        {
            Account = account;
        }

        public IAccount Account { get; }
    }
}
