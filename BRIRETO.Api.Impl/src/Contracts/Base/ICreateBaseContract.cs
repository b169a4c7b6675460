/*
 * Builds a BaseContract from its message, or fails with a collection of string errors.
 */
using BRIRETO.Api.Msgs.Contracts.Base;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Base
{
    internal interface ICreateBaseContract
    {
        Validation<string, BaseContract> Create(BaseContractMsg baseContractMsg);
    }
}
