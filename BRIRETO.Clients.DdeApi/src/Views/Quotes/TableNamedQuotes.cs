/*
 * Maintains a named table of contract quotes whose rows are found from symbol names. Adding a
 * value first resolves its contract and writes any exception message into the cell. After login,
 * the contract list is rebuilt by resolving row names from last to first, one at a time.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.DdeApi.Classes;
using LanguageExt;
using BRIRETO.Clients.DdeApi.Views.Tables;
using BRIRETO.Clients.DdeApi.Views.Tables.Contracts;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.Hub;
using BRIRETO.Clients.WinForms.Views.Contracts;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.DdeApi.Views.Quotes;

class TableNamedQuotes : NamedExtTable<IContract, QuoteList, BaseQuotesView>
{
    public TableNamedQuotes(string name, ILoginCompleteEvent onLoginCompleteEvent)
        : base(name, onLoginCompleteEvent) { }

    public override void Add(AdvisedValue value) {
        Lookup.ResolveContract(value.Name, null, _ => {
			try {
				base.Add(value);
            }
            catch (Exception ex) {
                value.Data = ex.Message;
            }
        });
	}

    /// <summary>
    /// The id is uppercased and passed through CheckOptions before the contract lookup, and a null
    /// result becomes None.
    /// </summary>
    protected override Option<IContract> Find(string id) => Optional(Global.Client.Contracts.Get(TableContracts.CheckOptions(id.ToUpper())));

	protected override void OnLoginComplete() {
		List.Clear();
        ResolveSymbols(Rows.Count - 1);
    }

    void ResolveSymbols(int indx) {
        if (-1 < indx && indx < Rows.Count) {
            var symbol = Rows[indx].Name;
            // Each callback inserts at the front, so walking backwards leaves List in row order.
            // An unresolved symbol drops its row, which leaves the lower indices still to visit
            // unchanged. The next resolve starts only from inside this callback.
            Lookup.ResolveContract(symbol, null, contract => {
                if (contract != null)
                    List.Insert(0, contract);
                else
                    Rows.RemoveAt(indx);
                if (indx > 0)
                    ResolveSymbols(indx - 1);
			});
		}
    }
}
