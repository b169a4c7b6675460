/*
 * Shows price alerts in a list view using the PriceAlertsExtView column layout.
 */
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Panels
{
    internal class PriceAlertListView : ExtListView<PriceAlert, PriceAlertExtList, PriceAlertsExtView>
    {
    }
}
