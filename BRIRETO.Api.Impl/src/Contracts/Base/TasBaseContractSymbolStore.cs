/*
 * Records symbols in a plain list, where duplicates are kept. Contains scans the list linearly and
 * is reachable only through ITasBaseContractSymbols, and Add returns unit.
 */
using System.Collections.Generic;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Contracts.Base
{
	internal class TasBaseContractSymbolStore : ITasBaseContractSymbols
	{
		readonly IList<string> _tasBaseContractSymbols = new List<string>();

		bool ITasBaseContractSymbols.Contains(string symbol) => _tasBaseContractSymbols.Contains(symbol);

		public void Clear() => _tasBaseContractSymbols.Clear();

		public Unit Add(string symbol)
		{
			_tasBaseContractSymbols.Add(symbol);
			return unit;
		}
	}
}
