/*
 * Raises a DOM change for one IContract.
 */
using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseDomChangedEvent
    {
        void Raise(IContract contract);
    }
}
