/*
 * List view of contracts. Its SymbolColumn is a ThisColumn titled Symbol that uses the Contract
 * column style.
 */
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Tools.ColumnStyles;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.DdeApi.Views.Tables.Contracts
{
    public class ContractsView : ExtView<IContract>
    {

        public class SymbolColumn : ThisColumn<IContract>
        {
            public SymbolColumn() : base("Symbol", ColumnStyles.Contract)
            {
            }
        }
    }
}
