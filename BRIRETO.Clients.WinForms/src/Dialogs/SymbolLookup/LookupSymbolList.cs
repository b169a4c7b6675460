/*
 * Binds the lookup list view to IContract items: LookupSymbolList holds the contracts and
 * LookupSymbolView supplies their columns.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
    public class LookupSymbolListView : ExtListView<IContract, LookupSymbolList, LookupSymbolView>
    {
        public LookupSymbolListView()
        { }
    }

    public class LookupSymbolList : BaseExtList<IContract>
    {
        public LookupSymbolList()
        { }
    }
}
