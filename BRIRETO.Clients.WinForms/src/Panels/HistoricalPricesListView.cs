/*
 * Binds bars to a list view, using BarsList for the data and BarsView for the columns.
 */
using JetBrains.Annotations;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Panels
{
    [UsedImplicitly]
    public class HistoricalPricesListView : ExtListView<Bar, BarsList, BarsView>
    {
    }
}
