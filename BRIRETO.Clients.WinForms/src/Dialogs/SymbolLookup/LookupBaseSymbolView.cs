/*
 * Defines the list-view columns for base contracts: Symbol, Description, Class from the
 * ContractKind text, and Exchange by name.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup {
	public class LookupBaseSymbolView : ExtView<IBaseContract> {
		public LookupBaseSymbolView() : base(
			ThisColumn,
			new IColumn<IBaseContract>[] {
				new Column<string>(nameof(IBaseContract.Symbol), bc => bc.Symbol),
				new Column<string>(nameof(IBaseContract.Description), bc => bc.Description),
                new Column<string>("Class", c => c.ContractKind.ToString()),
				new Column<string>("Exchange", c => c.Exchange.Name)
			}) {
		}


    }
}
