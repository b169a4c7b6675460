/*
 * Holds contracts with a Count, lookups by name or ContractID that return Option, and an
 * IEnumerable of all entries rather than a read-only list.
 */
using BRIRETO.Api.Contracts;
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts
{
    internal interface IContracts
    {
        int Count { get; }

        Option<Contract> Get(string name);
        Option<Contract> Get(ContractID id);
        IEnumerable<Contract> Get();

        void Add(Contract contract);
        void Clear();
    }
}
