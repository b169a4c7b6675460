/*
 * Exposes TradersChanged, which shares ConfigChangedEventArgs with UserRelationsChanged.
 */
using BRIRETO.Api.Utils;
using BRIRETO.Api.Users;

namespace BRIRETO.Api.Impl.Events
{
    internal interface ITradersChangedEvent
    {
        event GFApiEventHandler<ConfigChangedEventArgs> TradersChanged;
    }
}
