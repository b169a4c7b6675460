/*
 * Entry point for contract data. It lists contracts or finds one by symbol or ContractID, builds a
 * custom compound contract from a template, and raises ContractsChanged. Sub-APIs cover base
 * contracts, groups, continuous rules, symbol lookup, contract loading and volatility.
 */
using System.Collections.Generic;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.CustomCompounds;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Contracts.Load;
using BRIRETO.Api.Contracts.Lookup;
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts
{
    public interface IContractsApi
    {
        event GFApiEventHandler<ContractsChangedEventArgs> ContractsChanged;
        IBaseContractsApi Base { get; }
        IContractGroupsApi Groups { get; }
        IContinuousContractsApi Continuous { get; }
        ISymbolLookupApi Lookup { get; }
        IContractLoadApi Load { get; }
        IContractVolatilityApi Volatility { get; }
        IContract CreateCompound(CustomCompoundTemplate template);
        IReadOnlyList<IContract> Get();
        IContract Get(string symbol);
        IContract Get(ContractID id);
        /// <summary>
        /// GetElectronicOrPit takes a raw int instead of a ContractID.
        /// </summary>
        IContract GetElectronicOrPit(int id);
    }
}
