/*
 * Holds the loaded contracts in one ContractDictionary. Lookups by name or ContractID return
 * Option, and counting, enumerating, adding and clearing are all passed straight to that
 * dictionary.
 */
namespace BRIRETO.Api.Impl.Contracts {
	using System.Collections.Generic;
	using Api.Contracts;
	using Collections;
	using LanguageExt;
	internal class ContractStore : IContracts 
	{
		private readonly ContractDictionary _contracts = new ContractDictionary();

		public int Count => _contracts.Count;

		public Option<Contract> Get(string name) => _contracts.Lookup(name);

		public Option<Contract> Get(ContractID id) => _contracts.Lookup(id);

		public IEnumerable<Contract> Get() => _contracts.Values;

		public void Clear() => _contracts.Clear();

		public void Add(Contract contract) => _contracts.Add(contract);
	}
}
