/*
 * Raises a risk limit change for one IContract.
 */
using BRIRETO.Api.Contracts;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseContractRiskLimitChangedEvent
    {
        void Raise(IContract contract);
    }
}
