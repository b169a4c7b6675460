/*
 * Raises a contracts change for one IBaseContract.
 */
using BRIRETO.Api.Contracts.Base;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseContractsChangedEvent
    {
        void Raise(IBaseContract baseContract);
    }
}
