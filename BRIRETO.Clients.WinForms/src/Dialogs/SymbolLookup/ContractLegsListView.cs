/*
 * Declares a list view of contract legs: the list type adds nothing to its base, and the view
 * shows each leg's quantity and its contract's symbol in the Qty and Symbol columns.
 */
using BRIRETO.Api.Contracts.Legs;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{

  public class ContractLegsListView : ExtListView<Leg, ContractLegsList, ContractLegsView>
  {
  }

  public class ContractLegsList : BRIRETO.WinForms.ExtList.BaseExtList<Leg>
  {

  }

  public class ContractLegsView : BRIRETO.WinForms.ExtList.Views.ExtView<Leg>
  {
    public ContractLegsView()
      : base()
    {
      AddColumns(new ColumnBuilder<Leg,int>("Qty").Read(l=>l.Quantity).Build(),
                 new ColumnBuilder<Leg, string>("Symbol").Read(l=>l.Contract.Symbol).Build());
    }
  }
}
