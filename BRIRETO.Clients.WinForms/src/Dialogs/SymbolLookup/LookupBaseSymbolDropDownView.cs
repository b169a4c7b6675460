/*
 * Defines the drop-down columns for base contract lookup: Symbol, Description, and a Class column
 * that ColumnBuilder sets up to read ContractKind and show its ToString text. ThisColumn goes
 * first to the ExtView base, and unlike LookupBaseSymbolView there is no Exchange column.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup {
	public class LookupBaseSymbolDropDownView : ExtView<IBaseContract> {
		public LookupBaseSymbolDropDownView() : base(
			ThisColumn,
			new IColumn<IBaseContract>[] {
				new Column<string>(nameof(IBaseContract.Symbol), bc => bc.Symbol),
				new Column<string>(nameof(IBaseContract.Description), bc => bc.Description),
				new ColumnBuilder<IBaseContract, ContractKind>("Class")
				.Read(bc => bc.ContractKind)
				.Format(ck => ck.ToString())
				.Build()
			}) {
		}
	}
}
