/*
 * Registers an Order Details business panel, marked MultipleMode.Single, that shows an
 * OrderDetailListView through QuickViewPanel.
 */
using BRIRETO.Clients.WinForms.Views.Orders;
using BRIRETO.WinForms.Docking;
namespace BRIRETO.Clients.Trader.Panels
{
  [BusinessPanel("Order Details", MultipleMode = MultipleMode.Single)]
  public class OrderDetailListPanel : QuickViewPanel<OrderDetailListView>
  {
  }
}
