/*
 * Holds a symbol lookup request (page size plus criteria) and checks contracts against criteria on
 * the client. IsMatch runs a nested chain of filters, each skipped when its criteria field is
 * unset, and falls back to the Or chain when any filter fails.
 */
using BRIRETO.Api.Contracts;
using LanguageExt;
using System.Linq;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup {
	public class UISymbolLookupRequest {
		/// <summary>
		/// The maximum number of results to return per result page
		/// </summary>
		public int ResultCount { get; set; } = 10;

		/// <summary>
		/// The criteria to which contracts must match in order to be returned in the results
		/// </summary>
		public UISymbolLookupCriteria Criteria { get; set; } = new UISymbolLookupCriteria();

		public UISymbolLookupCriteria OrCriteria { get; set; }

		/// <summary>
		/// Create a copy of this <see cref="UISymbolLookupRequest"/>.
		/// </summary>
		public UISymbolLookupRequest Clone() {
			// This is a shallow copy, so the clone shares the same Criteria and OrCriteria
			// objects.
			return (UISymbolLookupRequest)MemberwiseClone();
		}

		public bool IsMatch(IContract contract) => IsMatch(Criteria, contract);

		public static bool IsMatch(UISymbolLookupCriteria criteria, IContract contract) {

			if (criteria.ContractKinds == null ||
					(criteria.ContractKinds != null &&
					criteria.ContractKinds.Contains(contract.BaseContract.ContractKind))) {

				// The parent check applies only to options; non-options pass whatever
				// ParentContract is set.
				if (criteria.ParentContract == null ||
					!contract.IsOption ||
					criteria.ParentContract.ID == contract.ParentContract.ID) {

					if (criteria.BaseContract == null || Equals(criteria.BaseContract, contract.BaseContract)) {
						// Non-options always pass; a put passes with Both or Put, and a call
						// passes with Both or Call.
						if (!contract.IsOption ||
							criteria.OptionType == Api.Values.Contracts.Lookup.SymbolLookupCriteriaOptionType.Both ||
							(contract.IsPut && criteria.OptionType == Api.Values.Contracts.Lookup.SymbolLookupCriteriaOptionType.Put) ||
							(!contract.IsPut && criteria.OptionType == Api.Values.Contracts.Lookup.SymbolLookupCriteriaOptionType.Call)) {
							// With None the check is skipped; with Some the value must equal
							// contract.HasOptions.
							if (criteria.HasOptions.Map(hasOptions => {
								if (hasOptions != contract.HasOptions) {
									return false;

								}
								return true;
							}).IfNone(true)) {
								// Group and exchange are compared by Name, and type and compound
								// type by equality.
								if ((criteria.ContractType == null ||
									contract.Type == criteria.ContractType) &&
									(criteria.ContractGroup == null ||
									contract.ContractGroup.Name == criteria.ContractGroup.Name) &&
									(criteria.CompoundType == null ||
									contract.CompoundType == criteria.CompoundType) &&
									(criteria.Exchange == null ||
									contract.Exchange.Name == criteria.Exchange.Name))
									return true;
							}
						}
					}
				}
			}

			// Every failed filter ends up here: a null Or gives false, otherwise the Or criteria
			// are tried recursively.
			return Prelude.Optional(criteria.Or).Map(or => {
				return IsMatch(or, contract);
			}).IfNone(false);
		}
	}
}
