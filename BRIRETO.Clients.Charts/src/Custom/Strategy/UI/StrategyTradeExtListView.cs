/*
 * List view of Trade rows that stores a running total of PnL in each trade's CumPnL, following the
 * current order of List, and recomputes it after list changes and header clicks.
 */
using BRIRETO.WinForms.ExtListView;
using BRIRETO.Clients.Charts.Custom.Strategy.Stats;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
	class StrategyTradeExtListView : ExtListView<Trade, TradeList, TradeExtView>
	{
        public StrategyTradeExtListView()
		{
		}

        protected override void ViewListChanged(
            BaseExtList<Trade> sender, ListEventArgs<Trade> args) {
            base.ViewListChanged( sender, args );
            RecalculateCumPnL( );
        }

        /// <summary>
        /// Summing in list order means trades with PnL 10, -4 and 6 get CumPnL 10, 6 and 12;
        /// RefreshList then redraws the new values.
        /// </summary>
        private void RecalculateCumPnL( ) {
            double cumPnL = 0;
            foreach (Trade trade in List) {
                cumPnL += trade.PnL;
                trade.CumPnL = cumPnL;
            }
            RefreshList( );
        }

        /// <summary>
        /// Recomputes after the base header-click handling, so the running totals follow whatever
        /// row order List has afterwards.
        /// </summary>
        protected override void OnColumnClick(System.Windows.Forms.ColumnClickEventArgs e) {            
            base.OnColumnClick( e );
            RecalculateCumPnL( );
        }
    }

}
