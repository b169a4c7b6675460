/*
 * A concrete summary list over IBalance rows using the futures view, with item tooltips enabled so
 * the column tooltips set on rows are shown.
 */
using BRIRETO.Api.Balances;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Panels.AccountSummary.ListView
{
    public class AccountSummaryFuturesListView : AccountSummaryListView<IBalance, BaseExtList<IBalance>, AccountSummaryFuturesView>
    {
        public AccountSummaryFuturesListView() { ShowItemToolTips = true; }
    }
}
