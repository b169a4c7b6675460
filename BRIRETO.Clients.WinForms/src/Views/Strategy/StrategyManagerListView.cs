/*
 * Ties strategy items, the StrategyList source and StrategyView columns into one list view.
 */
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Views.Strategy
{
    public class StrategyManagerListView : ExtListView<Api.Strategies.Strategy, StrategyList, StrategyView>
    {
        public StrategyManagerListView()
        {
        }
    }
}
