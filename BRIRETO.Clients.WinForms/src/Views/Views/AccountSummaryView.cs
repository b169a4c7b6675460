using BRIRETO.Api.Balances;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.Clients.WinForms.Panels.AccountSummary.ListView;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    /// <summary>The rows (and header values) of an account summary for one balance.</summary>
    public class AccountSummaryBaseView : ExtView<IBalance>
    {
        public AccountSummaryBaseView() : base(ThisColumn) { }

        protected static IColumn<IBalance> Money(string title, Field<IBalance, double>.ReadCallback read, string tooltip = null)
        {
            var builder = new MoneyColumnBuilder<IBalance>(title).Read(read);
            return (tooltip == null ? builder : builder.WithTooltip(tooltip)).Build();
        }

        protected static IColumn<IBalance> Section(string title) => new EmptyColumn<IBalance>(title);

        /// <summary>Initial margin: the portfolio margining risk where the account has one, else the plain initial margin.</summary>
        public static double MarginOf(IBalance b) => BRIRETO.Domain.Common.Tools.NullifyZero(b.PortfolioMargin?.InitialRisk ?? 0) ?? b.InitialMargin;
    }

    public class AccountSummaryView : AccountSummaryBaseView
    {
        public AccountSummaryView()
        {
            AddColumns(
                Section("Profit/Loss"),
                Money("Open P/L", b => b.OpenPnL, "Unrealized gain/loss on all open position(s)"),
                Money("Realized P/L", b => b.RealizedPnL),
                Money("Total P/L", b => b.OpenPnL + b.RealizedPnL),
                Money("Settle P/L", b => b.SettlePnL),
                Money("Futures P/L", b => b.FutPnL),
                Money("Options P/L", b => b.OptPnL),
                Section("Balance"),
                Money("Beginning Net Liq", b => b.BeginningNetLiq ?? double.NaN),
                Money("Cash", b => b.Cash, "Beginning Cash Balance +/- Realized P/L"),
                Money("Net Liq", b => b.NetLiq, "Marked-to-Market value of account"),
                Money("Initial Margin", MarginOf),
                Money("Maintenance Margin", b => b.MaintenanceMargin),
                Money("Buying Power", b => b.NetLiq - MarginOf(b), "Margin excess of account"),
                new ColumnBuilder<IBalance, double>("Percentage")
                    .WithTooltip("Margin-to-Equity Ratio (Initial Margin (IM) divided by Net Liq)")
                    .Read(b => b.NetLiq != 0 ? MarginOf(b) / b.NetLiq : 0d)
                    .Format(PercentFormatter.Format_)
                    .Build(),
                Section("Options Values"),
                Money("Net Options Value", b => b.LongCallOptionsValue + b.LongPutOptionsValue + b.ShortCallOptionsValue + b.ShortPutOptionsValue),
                Money("Long Options Value", b => b.LongCallOptionsValue + b.LongPutOptionsValue),
                Money("Short Options Value", b => b.ShortCallOptionsValue + b.ShortPutOptionsValue),
                Section("Portfolio Margining"),
                Money("Initial Risk", b => b.PortfolioMargin?.InitialRisk ?? 0),
                Money("Maintenance Risk", b => b.PortfolioMargin?.MaintenanceRisk ?? 0),
                Money("Risk Value", b => b.PortfolioMargin?.RiskValue ?? 0));
        }
    }
}
