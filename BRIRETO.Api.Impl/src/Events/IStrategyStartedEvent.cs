/*
 * Exposes ServerStrategyStarted, which carries StrategyStartedEventArgs.
 */
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IStrategyStartedEvent
    {
        event GFApiEventHandler<StrategyStartedEventArgs> ServerStrategyStarted;
    }
}
