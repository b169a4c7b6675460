/*
 * Event data carrying a started strategy, stored without a null check.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Strategies
{
    public sealed class StrategyStartedEventArgs : GFApiEventArgs
    {
        public StrategyStartedEventArgs(Strategy strategy)
        {
            Strategy = strategy;
        }

        public Strategy Strategy { get; }
    }
}
