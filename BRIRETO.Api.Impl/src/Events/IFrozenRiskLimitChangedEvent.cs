/*
 * Exposes FrozenRiskLimitChanged, which reuses AccountRiskLimitChangedEventArgs rather than having
 * its own args type.
 */
using BRIRETO.Api.Internal.Risk;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IFrozenRiskLimitChangedEvent
    {
        event GFApiEventHandler<AccountRiskLimitChangedEventArgs> FrozenRiskLimitChanged;
    }
}
