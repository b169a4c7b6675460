/*
 * Raises a greeks change for one IContract.
 */
using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseGreeksChangedEvent
    {
        void Raise(IContract contract);
    }
}
