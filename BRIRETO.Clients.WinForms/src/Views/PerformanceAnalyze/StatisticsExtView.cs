using System;
using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;
using BRIRETO.Clients.WinForms.Panels.AccountSummary.ListView;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.WinForms.Views.PerformanceAnalyze
{
    /// <summary>The rows of the performance report's statistics (one column of values per currency).</summary>
    internal class StatisticsExtView : ExtView<Statistics>
    {
        public StatisticsExtView()
        {
            var ratio = new StringFormatter<double>("#0.0000");
            AddColumns(
                new Column<string>("Currency", s => s.Currency),
                new DollarColumn<Statistics>("Initial Net Liq", s => s.InitialNetLiq),
                new DollarColumn<Statistics>("Net Liq", s => s.NetLiq),
                new DollarColumn<Statistics>("Total Net Profit", s => s.TotalNetProfit),
                new DollarColumn<Statistics>("Gross Profit", s => s.GrossProfit),
                new DollarColumn<Statistics>("Gross Loss", s => s.GrossLoss),
                new DollarColumn<Statistics>("Total Commission", s => s.TotalCommission),
                new DollarColumn<Statistics>("Adjusted Net Profit", s => s.AdjustedNetProfit),
                new DollarColumn<Statistics>("Adjusted Gross Profit", s => s.AdjustedGrossProfit),
                new DollarColumn<Statistics>("Adjusted Gross Loss", s => s.AdjustedGrossLoss),
                new Column<double>("Profit Factor", ratio, s => s.ProfitFactor),
                new DollarColumn<Statistics>("Max Equity", s => s.MaxNetLiq),
                new Column<int>("Max. Contracts Held", s => s.MaxContractsHeld),
                new EmptyColumn<Statistics>(""),
                new Column<int>("Total Number of Trades", s => s.TradesCount),
                new Column<int>("Winning Trades", s => s.WinningTrades),
                new Column<int>("Losing Trades", s => s.LosingTrades),
                new EmptyColumn<Statistics>(" "),
                new DollarColumn<Statistics>("Avg. Trade Net Profit", s => s.AvgTradeNetProfit),
                new DollarColumn<Statistics>("Avg. Winning Trade", s => s.AvgWinningTrade),
                new DollarColumn<Statistics>("Avg. Losing Trade", s => s.AvgLosingTrade),
                new DollarColumn<Statistics>("Largest Winning Trade", s => s.LargestWinningTrade),
                new DollarColumn<Statistics>("Largest Losing Trade", s => s.LargestLosingTrade),
                new DollarColumn<Statistics>("Max. Winning Sequence", s => s.LargestWinningSequence),
                new DollarColumn<Statistics>("Max. Losing Sequence", s => s.LargestLosingSequence),
                new Column<int>("Max. Consecutive Winning Trades", s => s.MaxConsecutiveWinningTrade),
                new Column<int>("Max. Consecutive Losing Trades", s => s.MaxConsecutiveLosingTrade),
                new EmptyColumn<Statistics>("  "),
                new PercentColumn<Statistics>("Return On Initial Capital", s => s.ReturnOnInitialCapital),
                new PercentColumn<Statistics>("Annual Rate of Return", s => s.AnnualReturnRate),
                new PercentColumn<Statistics>(" with Capitalization", s => s.AnnualReturnRateCapitalization),
                new EmptyColumn<Statistics>("   "),
                new Column<DateTime>("From Date", Singleton<ShortDateFormatter>.Instance, s => s.FromDate),
                new Column<DateTime>("End Date", Singleton<ShortDateFormatter>.Instance, s => s.EndDate),
                new Column<TimeSpan>("Trading Period", s => new TimeSpan(s.TradingPeriodTicks)),
                new EmptyColumn<Statistics>("    "),
                new DollarColumn<Statistics>("Max. Drawdown", s => s.MaxDrawdownValue),
                new Column<DateTime>("Date", Singleton<ShortDateFormatter>.Instance, s => s.MaxDrawdownDate),
                new PercentColumn<Statistics>("% of Capital", s => s.MaxDrawdownPercent));
        }
    }
}
