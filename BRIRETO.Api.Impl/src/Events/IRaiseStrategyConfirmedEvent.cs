/*
 * Raises a strategy confirmation with a local int ID; unlike most raisers here, it is public.
 */
using BRIRETO.Api.Strategies;

namespace BRIRETO.Api.Impl.Events
{
    public interface IRaiseStrategyConfirmedEvent
    {
        void Raise(Strategy strategy, int localID);
    }
}
