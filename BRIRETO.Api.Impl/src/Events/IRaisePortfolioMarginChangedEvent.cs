/*
 * Raises a portfolio margin change for one IAccount.
 */
using BRIRETO.Api.Accounts;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaisePortfolioMarginChangedEvent
    {
        void Raise(IAccount account);
    }
}
