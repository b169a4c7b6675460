/*
 * A list view joining base contract lists to LookupBaseSymbolView columns, with no added members.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup {
	public class LookupBaseSymbolListView: ExtListView<IBaseContract, LookupBaseSymbolList, LookupBaseSymbolView> {
	}
}
