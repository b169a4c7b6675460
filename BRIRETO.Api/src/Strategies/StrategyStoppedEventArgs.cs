/*
 * Event data for a stopped strategy and the ServerStrategyStopReason given for it. Neither value
 * is validated here.
 */
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Strategies;

namespace BRIRETO.Api.Strategies
{
    public sealed class StrategyStoppedEventArgs : GFApiEventArgs
    {
        public StrategyStoppedEventArgs(Strategy strategy, ServerStrategyStopReason reason)
        {
            Strategy = strategy;
            Reason = reason;
        }

        public Strategy Strategy { get; }
        public ServerStrategyStopReason Reason { get; }
    }
}
