/*
 * Contract for producing the SignalAction that should run for a given signal.
 */
using BRIRETO.Domain.Liquidation.Data;

namespace BRIRETO.Domain.Liquidation.Actions
{
    public interface ISignalActionFactory
    {
        SignalAction Create(ISignal signal);
    }
}
