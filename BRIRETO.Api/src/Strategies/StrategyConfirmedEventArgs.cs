/*
 * Event data pairing a server strategy with the integer LocalID supplied alongside its
 * confirmation.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Strategies
{
    public sealed class StrategyConfirmedEventArgs : GFApiEventArgs
    {
        public StrategyConfirmedEventArgs(Strategy strategy, int localID)
        {
            Strategy = strategy;
            LocalID = localID;
        }

        public Strategy Strategy { get; }
        public int LocalID { get; }
    }
}
