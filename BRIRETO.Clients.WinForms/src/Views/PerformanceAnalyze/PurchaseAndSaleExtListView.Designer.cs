using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Views.PerformanceAnalyze
{
    internal class PurchaseAndSaleExtListView : ExtListView<PurchaseAndSale, PurchaseAndSaleList, PurchaseAndSaleExtView>
    {
        public PurchaseAndSaleExtListView()
        {
            MultiSelect = false;
        }
    }
}
