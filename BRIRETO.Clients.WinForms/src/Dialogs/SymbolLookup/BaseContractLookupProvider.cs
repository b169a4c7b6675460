/*
 * Supplies base-contract suggestions for a symbol lookup dialog. Each search first scans the
 * client's known base contracts for up to ten whose symbol starts with the upper-cased search text
 * and that satisfy the criteria. If ten are found they are delivered at once; otherwise a criteria
 * request goes to the client's lookup service. Responses with the current request ID are merged
 * with earlier ones, ranked, placed after the local matches and cut to the result count.
 * Exclusions and the filter are then applied before the callback, which must be set through
 * SetLookupCallback before searching.
 */
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Contracts.Lookup;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup {
	internal class BaseContractLookupProvider : ILookupProvider<IBaseContract> {
		private UISymbolLookupRequest _lastRequest = null;
		private SymbolLookupRequestID _lastRequestID = null;
		private Action<IEnumerable<IBaseContract>> _lookupResultAvailableCallback;
		private List<IBaseContract> _lastList = new List<IBaseContract>();
		private List<IBaseContract> _favContracts;

		readonly int _maxRecords = 10;

		public BaseContractLookupProvider(BaseSymbolLookupCriteria criteria) {
			Criteria = criteria;
		}

		internal BaseSymbolLookupCriteria Criteria { get; }

		ITalriTia Client => Global.Client;

		public void DoRequest() {

			// A null _lastRequest means no subscription may be active; removing before adding
			// keeps exactly one handler attached.
			if (_lastRequest == null) {
				Client.Contracts.Lookup.SymbolLookupReceived -= TalriTia_OnSymbolLookupReceived;
				Client.Contracts.Lookup.SymbolLookupReceived += TalriTia_OnSymbolLookupReceived;
			}
			_favContracts = new List<IBaseContract>();

			foreach (var bc in Client.Contracts.Base.Get()) {
				// The match is case-sensitive against the stored symbol, so only symbols beginning
				// with the upper-cased text qualify.
				var symbol = Criteria.SearchText.ToUpper();
				if (bc.Symbol.StartsWith(symbol) && !_favContracts.Contains(bc) && Criteria.IsMatch(bc)) {
					_favContracts.Add(bc);
					if (_favContracts.Count == _maxRecords)
						break;
				}
			}

			// Ten local matches already fill the result, so no server request is sent.
			if (_maxRecords - _favContracts.Count == 0) {
				ResultAvailable(_favContracts);
				return;
			}

			_lastRequest = new UISymbolLookupRequest {
				ResultCount = _maxRecords,
				Criteria = new UISymbolLookupCriteria
				{
					BaseSymbolText = Api.Contracts.Criteria.TextSearch.CreateStartsWith(Criteria.SearchText),
					ContractGroup = Criteria.ContractGroup,
					Exchange = Criteria.Exchange,
					ContractType = Criteria.ContractType,
					ContractKinds = Criteria.ContractKinds
				}
			};


			// Clearing starts accumulation fresh for this request ID; responses carrying an older
			// ID are dropped by the handler.
			_lastList.Clear();
			_lastRequestID = Client.Contracts.Lookup.ByCriteria(_lastRequest.ToApi());
		}

		#region ILookupProvider<IBaseContract> Implementation

		public Filter<IBaseContract> Filter { get; set; }

		public List<IBaseContract> ExcludeContracts { get; set; }

		/// <summary>
		/// With _lastRequest cleared, pending responses are ignored and the next DoRequest
		/// subscribes again.
		/// </summary>
		public void StopRequireLookup() {
			_lastRequest = null;
			Client.Contracts.Lookup.SymbolLookupReceived -= TalriTia_OnSymbolLookupReceived;
		}

		public void SetLookupCallback(Action<IEnumerable<IBaseContract>> lookupResultAvailableCallback) {
			_lookupResultAvailableCallback = lookupResultAvailableCallback;
		}

		public void RequireLookup(string searchText) {

			Criteria.SearchText = searchText;
			DoRequest();
		}
		#endregion

		private void TalriTia_OnSymbolLookupReceived(ITalriTia client, SymbolLookupEventArgs e) {

			if (_lastRequest == null || _lastRequestID != e.RequestID || _lookupResultAvailableCallback == null)
				return;

			// A null criteria text yields null here, which skips that ranking step in
			// GetSymbolLookupPriority.
			string symbolSearchText = _lastRequest.Criteria.SymbolText?.Text.ToUpper();
			string descriptionSearchText = _lastRequest.Criteria.DescriptionText?.Text.ToUpper();

			int GetSymbolLookupPriority(IBaseContract bc) => BaseContractLookupProvider.GetSymbolLookupPriority(bc, symbolSearchText, descriptionSearchText);

			// Several responses for one request accumulate: earlier ranked records are kept and
			// unseen contracts are appended.
			var newRecords = _lastList
				.Concat(e.Contracts.Select(c => c.BaseContract).Where(bc => !_lastList.Contains(bc)))
				.Distinct()
				.ToList();
			// Orders by priority, then ordinal symbol; for search "ES", symbol "ES" ranks 0 and
			// "ESM" ranks 1, so "ES" comes first.
			newRecords.Sort((x, y) => GetSymbolLookupPriority(x).CompareTo(GetSymbolLookupPriority(y)) != 0 ?
				GetSymbolLookupPriority(x).CompareTo(GetSymbolLookupPriority(y)) :
				string.CompareOrdinal(x.Symbol, y.Symbol)
			);

			// Local matches from DoRequest always precede server results, limited with
			// TakeDistinct to ResultCount.
			var finalRecords = _favContracts.Concat(newRecords).TakeDistinct(_lastRequest.ResultCount).ToList();


			_lastList = newRecords;

			ResultAvailable(finalRecords);
		}

		private void ResultAvailable(List<IBaseContract> lst) {
			// Excluded contracts are removed from the passed list itself before filtering.
			ExcludeContracts?.ForEach(c => lst.Remove(c));
			_lookupResultAvailableCallback(Filter == null ? lst : lst.FindAll(Filter.Test));
		}

		/// <summary>
		/// Lower values rank earlier: 0 exact symbol, 1 symbol prefix, 2 description prefix, 3
		/// description text inside symbol or description, 100 otherwise. Search texts are compared
		/// against upper-cased symbol and description.
		/// </summary>
		static int GetSymbolLookupPriority(IBaseContract bc, string symbolSearchText, string descriptionSearchText) {
			string symbol = bc.Symbol.ToUpper();

			if (!string.IsNullOrWhiteSpace(symbolSearchText)) {
				if (symbol == symbolSearchText) {
					return 0;
				}

				if (symbol.StartsWith(symbolSearchText)) {
					return 1;
				}
			}

			if (!string.IsNullOrWhiteSpace(descriptionSearchText)) {
				string description = bc.Description.ToUpper();
				
				if (description.StartsWith(descriptionSearchText)) {
					return 2;
				}

				if (symbol.Contains(descriptionSearchText)) {
					return 3;
				}

				if (description.Contains(descriptionSearchText)) {
					return 3;
				}
			}
			return 100;
		}
	}
}
