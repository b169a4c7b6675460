using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Views.Orders;
using BRIRETO.WinForms.ExtList.Colors;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    /// <summary>Colours an order draft row by its side, as working orders are coloured.</summary>
    public class DraftColorer : Colorer<UINewOrderDraft>
    {
        public override System.Drawing.Color Get(UINewOrderDraft item) =>
            item.Side.IsBuySide() ? OrderColorer.clWorkingBuy : OrderColorer.clWorkingSell;
    }
}
