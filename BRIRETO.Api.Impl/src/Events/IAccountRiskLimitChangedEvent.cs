/*
 * Exposes AccountRiskLimitChanged, delivered with AccountRiskLimitChangedEventArgs through
 * GFApiEventHandler.
 */
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IAccountRiskLimitChangedEvent
    {
        event GFApiEventHandler<AccountRiskLimitChangedEventArgs> AccountRiskLimitChanged;
    }
}
