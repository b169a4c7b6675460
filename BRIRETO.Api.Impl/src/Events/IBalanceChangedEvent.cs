/*
 * Exposes BalanceChanged, which carries BalanceChangedEventArgs.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IBalanceChangedEvent
    {
        event GFApiEventHandler<BalanceChangedEventArgs> BalanceChanged;
    }
}
