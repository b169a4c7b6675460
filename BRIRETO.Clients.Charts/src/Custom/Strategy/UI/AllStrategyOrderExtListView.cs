/*
 * Shows strategy orders in an extended list view with the fore custom color.
 */
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    public class AllStrategyOrderExtListView : ExtListView<StrategyOrder, StrategyOrderExtList, GlobalStrategyOrderExtView>
    {
        public AllStrategyOrderExtListView()
        {
            _CustomColor = CustomColor.Fore;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Loads Host.StrategyOrders only at run time, after base creation, so the designer
            // never reads Host.
            if (!DesignMode)
                List.Load(Host.StrategyOrders);
        }
    }
}
