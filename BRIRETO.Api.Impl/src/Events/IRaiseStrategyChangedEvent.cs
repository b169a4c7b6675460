/*
 * Raises a change to one Strategy.
 */
using BRIRETO.Api.Strategies;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseStrategyChangedEvent
    {
        void Raise(Strategy strategy);
    }
}
