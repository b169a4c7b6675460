/*
 * Shows each contract in four columns: symbol, description, base contract kind, and exchange name,
 * which is empty when Exchange is null. The default column sorts by symbol through
 * ContractBySymbolComparer.
 */
using System.Collections.Generic;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Domain.Common;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
    public class LookupSymbolView : ExtView<IContract>
    {
        private class ContractBySymbolComparer : IComparer<IContract>
        {
            /// <summary>
            /// Null contracts and null symbols count as empty text, so they sort first. For
            /// example, null against "ES" compares "" with "ES" and returns a negative value.
            /// </summary>
            public int Compare(IContract x, IContract y) { return (x?.Symbol ?? "").CompareTo(y?.Symbol ?? ""); }
        }

        public LookupSymbolView()
        {
            AddColumns(new BaseQuotesView.SymbolColumn(),
                new Column<string>("Description", c => c.Description),
                new Column<string>("Class", c => c.BaseContract.ContractKind.ToString()),
                new Column<string>("Exchange", c => c.Exchange?.Name ?? ""));
            DefaultColumn.Style.Comparer = new ContractBySymbolComparer();
        }
    }
}
