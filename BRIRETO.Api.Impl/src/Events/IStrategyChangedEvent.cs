/*
 * Exposes StrategyChanged, which carries StrategyChangedEventArgs.
 */
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IStrategyChangedEvent
    {
        event GFApiEventHandler<StrategyChangedEventArgs> StrategyChanged;
    }
}
