/*
 * Exposes DetailedPositionChanged, which shares PositionChangedEventArgs with AvgPositionChanged.
 */
using BRIRETO.Api.Positions;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IDetailedPositionChangedEvent
    {
        event GFApiEventHandler<PositionChangedEventArgs> DetailedPositionChanged;
    }
}
