/*
 * A lookup text box for base contracts, built on a BaseContractLookupProvider that holds the
 * search criteria; the Criteria property reads them back from that provider.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.WinForms.Controls;
using System.ComponentModel;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup {
	public class BaseSymbolLookupControl : LookupTextBox<IBaseContract, LookupBaseSymbolList, LookupBaseSymbolDropDownView> {

		public BaseSymbolLookupControl() : this(new BaseSymbolLookupCriteria()) { }
		public BaseSymbolLookupControl(BaseSymbolLookupCriteria criteria) : base(new BaseContractLookupProvider(criteria)) { }

		/// <summary>
		/// Kept out of designer serialization and the property grid; the cast relies on Provider
		/// still being the one the constructor created.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public BaseSymbolLookupCriteria Criteria => ((BaseContractLookupProvider)Provider).Criteria;

	}
}
