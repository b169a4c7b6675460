/*
 * Defines a compact balance grid for IBalance items. It shows the item's own column followed by
 * six money-styled columns for the P/L, cash and liquidation figures.
 */
using BRIRETO.Api.Balances;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    public class MiniBalanceView : BRIRETO.WinForms.ExtList.Views.ExtView<IBalance>
    {
        /// <summary>
        /// One shared instance styles every money column in this view.
        /// </summary>
        private static readonly MoneyStyle MoneyStyle = Singleton<MoneyStyle>.Instance;

        public MiniBalanceView()
            : base(
                    ThisColumn,
                    new Column<double>("Realized P/L", MoneyStyle, b => b.RealizedPnL),
                    new Column<double>("Open P/L", MoneyStyle, b => b.OpenPnL),
                    new Column<double>("Settle P/L", MoneyStyle, b => b.SettlePnL),
                    new Column<double>("OTE", MoneyStyle, b => b.NetLiquidatingValue),
                    new Column<double>("Cash", MoneyStyle, b => b.Cash),
                    new Column<double>("Net Liq", MoneyStyle, b => b.NetLiq)
                )
        {
        }
    }
}
