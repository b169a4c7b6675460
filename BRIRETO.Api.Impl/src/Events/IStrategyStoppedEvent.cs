/*
 * Exposes ServerStrategyStopped, which carries StrategyStoppedEventArgs.
 */
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IStrategyStoppedEvent
    {
        event GFApiEventHandler<StrategyStoppedEventArgs> ServerStrategyStopped;
    }
}
