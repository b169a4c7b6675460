/*
 * Exposes AccountSummaryChanged, delivered with AccountSummaryChangedEventArgs through
 * GFApiEventHandler.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IAccountSummaryChangedEvent
    {
        event GFApiEventHandler<AccountSummaryChangedEventArgs> AccountSummaryChanged;
    }
}
