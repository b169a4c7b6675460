/*
 * Delegate for building a signal from a level, rule, balance and comment.
 */
using BRIRETO.Domain.Liquidation.Data;
using BRIRETO.Domain.Liquidation.Values;

namespace BRIRETO.Domain.Liquidation.Checkers
{
    public delegate ISignal SignalCreationDelegate(Level level, IRule rule, IBalance balance, string comment);
}
