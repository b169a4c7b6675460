/*
 * Raises a strategy start for one Strategy; this interface is public.
 */
using BRIRETO.Api.Strategies;

namespace BRIRETO.Api.Impl.Events
{
    public interface IRaiseStrategyStartedEvent
    {
        void Raise(Strategy strategy);
    }
}
