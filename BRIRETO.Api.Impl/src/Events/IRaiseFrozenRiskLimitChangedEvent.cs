/*
 * Raises a frozen risk limit change for one IAccount.
 */
using BRIRETO.Api.Accounts;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseFrozenRiskLimitChangedEvent
    {
        void Raise(IAccount account);
    }
}
