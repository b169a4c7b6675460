/*
 * Fixes QuickViewPanel to OrderDetailListView as the base type for OrderDetailsPanel.
 */
using BRIRETO.Clients.WinForms.Views.Orders;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Panels
{
    public class qvOrderDetailsPanel : QuickViewPanel<OrderDetailListView>
    {
    }
}
