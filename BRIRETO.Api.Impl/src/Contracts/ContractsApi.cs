/*
 * Implements the client-facing contracts API as a facade. The sub-APIs passed to the constructor
 * are exposed unchanged as properties. The top-level calls read the shared IContracts store and
 * convert each internal Contract to its client form with ToClient. Subscriptions to
 * ContractsChanged go straight to the injected event source, so this class keeps no handler list
 * of its own. Single-contract lookups return null rather than throwing when nothing matches.
 */
namespace BRIRETO.Api.Impl.Contracts {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Api.Contracts;
	using Api.Contracts.Continuous;
	using Api.Contracts.CustomCompounds;
	using Api.Contracts.Groups;
	using Api.Contracts.Load;
	using Api.Contracts.Lookup;
	using Api.Contracts.Volatility;
	using Api.Impl.Events;
	using Api.Impl.Orders;
	using Api.Impl.Utils;
	using Api.Utils;
	using Api.Contracts.Base;
	using LanguageExt.UnsafeValueAccess;
	internal class ContractsApi : IContractsApi
	{
		private readonly IContracts _contracts;
		private readonly IContractsChangedEvent _contractsChangedEvent;
		private readonly ICreateCompound _createCompound;

		public IBaseContractsApi Base { get; }
		public IContractGroupsApi Groups { get; }
		public IContinuousContractsApi Continuous { get; }
		public ISymbolLookupApi Lookup { get; }
		public IContractLoadApi Load { get; }
		public IContractVolatilityApi Volatility { get; }

		/// <summary>
		/// Adding or removing a handler is passed through to the injected event source, which is
		/// also what raises the event.
		/// </summary>
		public event GFApiEventHandler<ContractsChangedEventArgs> ContractsChanged
		{
			add { _contractsChangedEvent.ContractsChanged += value; }
			remove { _contractsChangedEvent.ContractsChanged -= value; }
		}
		public ContractsApi(IBaseContractsApi baseContractsApi,
			IContractGroupsApi contractGroupsApi,
			IContinuousContractsApi continuousContractsApi,
			ISymbolLookupApi symbolLookupApi,
			IContractLoadApi contractLoadApi,
			IContractVolatilityApi contractVolatilityApi,
			IContracts contracts,
			IContractsChangedEvent contractsChangedEvent,
			ICreateCompound createCompound)
		{
			_contracts = contracts;
			_contractsChangedEvent = contractsChangedEvent;
			_createCompound = createCompound;
			Base = baseContractsApi;
			Groups = contractGroupsApi;
			Continuous = continuousContractsApi;
			Lookup = symbolLookupApi;
			Load = contractLoadApi;
			Volatility = contractVolatilityApi;
		}

		/// <summary>
		/// Builds the compound from the template, turns that result into a Contract and returns the
		/// client view of it.
		/// </summary>
		public IContract CreateCompound(CustomCompoundTemplate template)
			=> _createCompound.Create(template)
			.CreateContract()
			.ToClient();

		public IReadOnlyList<IContract> Get() => _contracts.Get()
			.Select(c => c.ToClient())
			.ToList();

		/// <summary>
		/// ValueUnsafe yields null when the symbol is not in the store, so callers must check for
		/// null.
		/// </summary>
		public IContract Get(string symbol) => _contracts.Get(symbol)
			.Map(c => c.ToClient()).ValueUnsafe();

		[Obsolete("Pit is not supported")]
		public IContract GetElectronicOrPit(int id) => Get(ContractID.Create(id));

		public IContract Get(ContractID id) => _contracts.Get(id)
			.Map(c => c.ToClient()).ValueUnsafe();
	}
}
