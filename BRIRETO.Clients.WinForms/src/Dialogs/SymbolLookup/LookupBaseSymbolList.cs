/*
 * A list type for base contracts that adds nothing to BaseExtList.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Utils;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup {
	public class LookupBaseSymbolList : BaseExtList<IBaseContract> { }
}
