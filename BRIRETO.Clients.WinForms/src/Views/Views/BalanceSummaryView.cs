/*
 * Builds the grid columns for account balances. The constructor passes the cash, open P/L and net
 * liquidation money columns to the base view, then appends three margin-derived columns through
 * AddColumns. All three derived columns use the same margin value: the portfolio margin's
 * InitialRisk run through Tools.NullifyZero, or the account's InitialMargin whenever that call
 * yields null.
 */
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.Collections;
using BRIRETO.Filtering.Fields;
using BRIRETO.Api.Balances;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.Domain.Common;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    public class BalanceSummaryView : ExtView<IBalance>
    {
        /// <summary>
        /// Each column given to the base constructor reads one IBalance property directly, with no
        /// calculation.
        /// </summary>
        public BalanceSummaryView()
            : base (ThisColumn,
                    new MoneyColumnBuilder<IBalance>("Cash")
                        .WithTooltip("Beginning Cash Balance +/- Realized P/L")
                        .Read((IBalance bal) => bal.Cash)
                        .Build(),
                    new MoneyColumnBuilder<IBalance>("Open P/L")
                        .WithTooltip("Unrealized gain/loss on all open position(s)")
                        .Read((IBalance bal) => bal.OpenPnL)
                        .Build(),
                    new MoneyColumnBuilder<IBalance>("Net Liq")
                        .WithTooltip("Marked-to-Market value of account")
                        .Read((IBalance bal) => bal.NetLiq)
                        .Build())
        {
            // Buying Power subtracts the chosen margin from NetLiq, so NetLiq 100000 with margin
            // 25000 gives 75000. Percentage divides the same margin by NetLiq, giving 0.25 in that
            // case, and returns 0 when NetLiq is 0 rather than dividing. Initial Margin is hidden
            // until it is shown.
            AddColumns(new MoneyColumnBuilder<IBalance>("Buying Power")
                        .WithTooltip("Margin excess of account")
                        .Read((IBalance bal) => bal.NetLiq - (Tools.NullifyZero(bal.PortfolioMargin.InitialRisk) ?? bal.InitialMargin))
                        .Build(),
                        new MoneyColumnBuilder<IBalance>("Initial Margin")
                            .WithTooltip("The amount of funds required to get off margin call")
                            .Read((IBalance bal) => Tools.NullifyZero(bal.PortfolioMargin.InitialRisk) ?? bal.InitialMargin)
                            .InvisibleByDefault()
                            .Build(),
                        new ColumnBuilder<IBalance, double>("Percentage")
                            .WithTooltip("Margin-to-Equity Ratio (Initial Margin (IM) divided by Net Liq)")
                            .Read((IBalance bal) => bal.NetLiq != 0 ?
                                ((Tools.NullifyZero(bal.PortfolioMargin.InitialRisk) ?? bal.InitialMargin) / bal.NetLiq) : 0d)
                            .Format(PercentFormatter.Format_)
                            .Build());

        }
    }
}
