/*
 * Picks one contract for a screen (a new chart or quote, a price alert...): the symbol lookup
 * dialog in single selection, optionally with server-side criteria and contracts to leave out.
 * Returns null when cancelled.
 */
using System.Collections.Generic;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public static class MarketSelectionDialog
    {
        public static IContract SelectContract() => SymbolLookupForm.LookupSymbol();

        public static IContract SelectContract(UISymbolLookupRequest criteria) => SelectContract(criteria, null);

        public static IContract SelectContract(UISymbolLookupRequest criteria, List<IContract> ignore) =>
            SymbolLookupForm.LookupSymbol(string.Empty, ignore, criteria);
    }
}
