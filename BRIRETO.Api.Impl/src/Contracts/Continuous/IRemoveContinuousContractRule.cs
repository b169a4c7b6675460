/*
 * Removes a continuous-contract rule, keyed by the BaseContractID it is given.
 */
using BRIRETO.Api.Contracts.Base;

namespace BRIRETO.Api.Impl.Contracts.Continuous
{
    internal interface IRemoveContinuousContractRule
    {
        void Remove(BaseContractID baseContractID);
    }
}
