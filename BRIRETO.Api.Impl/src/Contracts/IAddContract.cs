/*
 * Turns a ContractMsg into a Contract, returning None when no contract is produced.
 */
using BRIRETO.Api.Msgs.Contracts;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts
{
    internal interface IAddContract
    {
        Option<Contract> Add(ContractMsg contractMsg);
    }
}
