/*
 * Exposes AvgPositionChanged, which uses the same PositionChangedEventArgs as
 * DetailedPositionChanged.
 */
using BRIRETO.Api.Positions;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IAvgPositionChangedEvent
    {
        event GFApiEventHandler<PositionChangedEventArgs> AvgPositionChanged;
    }
}
