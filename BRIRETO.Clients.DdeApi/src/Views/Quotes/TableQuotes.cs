/*
 * Defines a named, filtered table of quote contracts built on QuoteExtList and BaseQuotesView,
 * whose base receives SmartFilter to choose fields for a filter expression.
 */
using System.Collections.Generic;

using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Filtering;
using BRIRETO.Clients.DdeApi.Views.Tables;
using BRIRETO.Clients.DdeApi.Views.Tables.Contracts;
using BRIRETO.Clients.WinForms.Views.Views;

namespace BRIRETO.Clients.DdeApi.Views.Quotes;

class TableQuotes : FilteredExtTable<IContract, QuoteExtList, BaseQuotesView>
{
    public TableQuotes(string name, string filter)
        : base(name, filter, SmartFilter) { }

    static ITalriTia Client => Global.Client;

    /// <summary>
    /// Lazily uppercases the expression and yields each field whose lookup matches, in order:
    /// symbol and base symbol (after TableContracts.CheckOptions), group, exchange and currency.
    /// "Base.Type" is always yielded last, so an unmatched expression still yields one field.
    /// </summary>
    internal static IEnumerable<string> SmartFilter(string expression) {
        expression = expression.ToUpper();

        if (Client.Contracts.Get(TableContracts.CheckOptions(expression)) != null)
            yield return "Symbol";

        if (Client.Contracts.Base.Get(TableContracts.CheckOptions(expression)) != null)
            yield return "Base.Symbol";

        if (Client.Contracts.Groups.Get(expression) != null)
            yield return "Base.Group";

        if (Client.Exchanges.Get(expression) != null)
            yield return "Base.Exchange";

        if (Client.Currencies.Get(expression) != null)
            yield return "Base.Currency";

        yield return "Base.Type";
    }

}
