/*
 * Serves base contracts from the IBaseContracts store to clients, converting each one through
 * DomainToClientTransforms.ToClient.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Impl.Utils;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Contracts.Base
{
	internal class BaseContractsApi : IBaseContractsApi
	{
		readonly IBaseContracts _baseContracts;

		public BaseContractsApi(IBaseContracts baseContracts)
		{
			this._baseContracts = baseContracts;
		}

		public IReadOnlyList<IBaseContract> Get() => _baseContracts.Get().Select(DomainToClientTransforms.ToClient).ToList();

		/// <summary>
		/// ValueUnsafe returns null when the ID or symbol is not found, so callers must check for
		/// null.
		/// </summary>
		public IBaseContract Get(BaseContractID id) => this._baseContracts.Get(id).Map(DomainToClientTransforms.ToClient).ValueUnsafe();

		public IBaseContract Get(string symbol) => this._baseContracts.Get(symbol).Map(DomainToClientTransforms.ToClient).ValueUnsafe();
	}
}
