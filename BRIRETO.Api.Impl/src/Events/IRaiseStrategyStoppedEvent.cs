/*
 * Raises a strategy stop with its ServerStrategyStopReason; this interface is public.
 */
using BRIRETO.Api.Strategies;
using BRIRETO.Api.Values.Strategies;

namespace BRIRETO.Api.Impl.Events
{
    public interface IRaiseStrategyStoppedEvent
    {
        void Raise(Strategy strategy, ServerStrategyStopReason reason);
    }
}
