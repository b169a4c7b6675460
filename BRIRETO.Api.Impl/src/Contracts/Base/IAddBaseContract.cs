/*
 * Turns a BaseContractMsg into a BaseContract, returning None when no contract results.
 */
using BRIRETO.Api.Msgs.Contracts.Base;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Base
{
    internal interface IAddBaseContract
    {
        Option<BaseContract> Add(BaseContractMsg baseContractMsg);
    }
}
