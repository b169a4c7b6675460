/*
 * Exposes contracts as IAdminContract rather than as the base client type. Every lookup reads from
 * the injected IContracts store and wraps each hit in a new ApiAdminContract, so callers get fresh
 * wrappers on every call and never cached ones. All other contract features (groups, continuous
 * contracts, symbol lookup, loading, volatility, compounds) come unchanged from ContractsApi.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Continuous;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Contracts.Load;
using BRIRETO.Api.Contracts.Lookup;
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Internal.Contracts;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Internal.Impl.Contracts
{
    internal class ContractsAdminApi : ContractsApi, IContractsAdminApi
    {
        /// <summary>
        /// The same store that goes to the base class, kept here so the admin overloads can query
        /// it directly.
        /// </summary>
        private readonly BRIRETO.Api.Impl.Contracts.IContracts _contracts;

        public ContractsAdminApi(IBaseContractsApi baseContractsApi, IContractGroupsApi contractGroupsApi, IContinuousContractsApi continuousContractsApi,
                                 ISymbolLookupApi symbolLookupApi, IContractLoadApi contractLoadApi, IContractVolatilityApi contractVolatilityApi,
                                 BRIRETO.Api.Impl.Contracts.IContracts contracts, IContractsChangedEvent contractsChangedEvent, ICreateCompound createCompound) :
            base(baseContractsApi, contractGroupsApi, continuousContractsApi, symbolLookupApi, contractLoadApi, contractVolatilityApi, contracts, contractsChangedEvent, createCompound)
        {
            _contracts = contracts;
        }


        /// <summary>
        /// Hides the base Get() with `new`, so a call through a ContractsApi-typed reference still
        /// runs the base version. The result is a new list each time.
        /// </summary>
        public new IReadOnlyList<IAdminContract> Get() =>
            _contracts
                .Get()
                .Select(ToClient)
                .ToList();


        /// <summary>
        /// When no contract matches the symbol, ValueUnsafe turns the empty Option into null rather
        /// than throwing.
        /// </summary>
        public IAdminContract Get(string symbol) =>
            _contracts
                .Get(symbol)
                .Map(ToClient)
                .ValueUnsafe();


        public IAdminContract Get(ContractID id) =>
            _contracts
                .Get(id)
                .Map(ToClient)
                .ValueUnsafe();

        /// <summary>
        /// Builds a ContractID from the raw int and runs the same lookup as Get(ContractID), so it
        /// also returns null on a miss.
        /// </summary>
        public IAdminContract GetElectronicOrPit(int id) =>
            _contracts
                .Get(ContractID.Create(id))
                .Map(ToClient)
                .ValueUnsafe();

        /// <summary>
        /// Used as a method group by every Get overload, which keeps the wrapping in one place.
        /// </summary>
        private static IAdminContract ToClient(BRIRETO.Api.Impl.Contracts.Contract item) => new ApiAdminContract(item);
    }
}
