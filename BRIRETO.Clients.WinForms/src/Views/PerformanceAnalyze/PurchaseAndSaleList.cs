/*
 * Fixes the base list's item type to PurchaseAndSale for the purchase-and-sale list view, adding
 * no behavior.
 */
using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Views.PerformanceAnalyze
{
    class PurchaseAndSaleList : BaseExtList<PurchaseAndSale>
    {
        public PurchaseAndSaleList()
        {
        }
    }
}
