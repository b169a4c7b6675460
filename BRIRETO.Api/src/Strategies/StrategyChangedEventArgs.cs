/*
 * Event data carrying a changed strategy, stored without a null check.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Strategies
{
    public sealed class StrategyChangedEventArgs : GFApiEventArgs
    {
        public StrategyChangedEventArgs(Strategy strategy)
        {
            Strategy = strategy;
        }

        public Strategy Strategy { get; }
    }
}
