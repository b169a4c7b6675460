/*
 * Raises the account risk limit change for one IAccount.
 */
using BRIRETO.Api.Accounts;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseAccountRiskLimitChangedEvent
    {
        void Raise(IAccount account);
    }
}
