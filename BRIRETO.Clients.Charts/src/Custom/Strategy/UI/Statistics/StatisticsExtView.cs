/*
 * Defines the fixed set of columns that an ExtView shows for one Statistics object. Each column
 * pairs a header label with a ReadCallback lambda that reads one property. The column class
 * decides how the value is rendered: as money, as a percent, or as a plain typed value with an
 * optional format string. The whole layout is built once in the constructor through a single
 * AddColumns call, so there is no state beyond what the base view holds and no call order to keep.
 * Blank spacer columns split the list into seven groups: account totals, trade counts, per-trade
 * averages and streaks, bars per trade, returns, period, and drawdown.
 */
using BRIRETO.Clients.Charts.Custom.Strategy.Stats;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.Clients.WinForms.Panels.AccountSummary.ListView;
using BRIRETO.Filtering.Fields;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI.Statistics {
    /// <summary>
    /// Inherits the column machinery from ExtView and contributes only the column list. To add,
    /// remove or reorder a metric, edit the array in the constructor. Each ReadCallback's generic
    /// arguments must match the type of the property it reads (double, int, DateTime or TimeSpan),
    /// and the Column&lt;T&gt; type argument must match that same value type.
    /// </summary>
    class StatisticsExtView : ExtView<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics> {
        /// <summary>
        /// Calls the base constructor first, then registers the columns, and does nothing else.
        /// Every new instance therefore gets the same columns in the same order, whatever
        /// Statistics object is shown later.
        /// </summary>
        public StatisticsExtView()
            : base() {
            // This formatter is used only by the Profit Factor column. In .NET custom numeric
            // format, the 0 before the point in '#0.0000' forces a leading digit and the four 0s
            // after it force exactly four decimals, so 0.25 shows as '0.2500' rather than '.2500',
            // and 2 shows as '2.0000'. Each 'f2' column below creates its own formatter instead of
            // sharing this one.
            var doubleFormat = new StringFormatter<double>("#0.0000");
            // AddColumns receives the columns in array order. Several labels depend on their
            // neighbours: ' with Capitalization' starts with a space and only reads correctly
            // after 'Annual Rate of Return', and 'Date' and '% of Capital' refer to 'Max.
            // Drawdown', so these must stay adjacent when reordering. Some labels differ from the
            // property they read: 'Max Equity' reads MaxNetLiq, and 'Max. Winning Sequence' reads
            // LargestWinningSequence as money. The int, DateTime and TimeSpan columns get no
            // formatter, while 'f2' shows bar averages with two decimals, for example 12.5 as
            // '12.50'. EmptyColumn entries have blank headers and no reader.
            AddColumns(new IColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>[] {
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Initial Net Liq", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.InitialNetLiq)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Net Liq", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.NetLiq)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Total Net Profit", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.TotalNetProfit)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Gross Profit", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.GrossProfit)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Gross Loss", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.GrossLoss)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Total Commission", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.TotalCommission)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Total Slippage", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.TotalSlippage)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Adjusted Net Profit", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.AdjustedNetProfit)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Adjusted Gross Profit", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.AdjustedGrossProfit)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Adjusted Gross Loss", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.AdjustedGrossLoss)),
                new Column<double>("Profit Factor", doubleFormat, new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.ProfitFactor)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Max Equity", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.MaxNetLiq)),
                new Column<int>("Max. Contracts Held", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, int>.ReadCallback(s=>s.MaxContractsHeld)),
                new EmptyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>(""),
                new Column<int>("Total Number of Trades", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, int>.ReadCallback(ce=>ce.TradesCount)),
                new Column<int>("Winning Trades", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, int>.ReadCallback(ce=>ce.WinningTrades)),
                new Column<int>("Losing Trades", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, int>.ReadCallback(ce=>ce.LosingTrades)),
                new EmptyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>(""),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Avg. Trade Net Profit", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.AvgTradeNetProfit)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Avg. Winning Trade", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.AvgWinningTrade)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Avg. Losing Trade", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.AvgLosingTrade)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Largest Winning Trade", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.LargestWinningTrade)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Largest Losing Trade", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.LargestLosingTrade)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Max. Winning Sequence", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.LargestWinningSequence)),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Max. Losing Sequence", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.LargestLosingSequence)),
                new Column<int>("Max. Consecutive Winning Trades", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, int>.ReadCallback(s=>s.MaxConsecutiveWinningTrade)),
                new Column<int>("Max. Consecutive Losing Trades", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, int>.ReadCallback(s=>s.MaxConsecutiveLosingTrade)),
                new EmptyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>(""),
                new Column<double>("Avg. Bars in Total Trades", new StringFormatter<double>("f2"), new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(ce=>ce.AvgBarsTotalTrades)),
                new Column<double>("Avg. Bars in Winning Trades", new StringFormatter<double>("f2"), new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(ce=>ce.AvgBarsWinningTrades)),
                new Column<double>("Avg. Bars in Losing Trades", new StringFormatter<double>("f2"), new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(ce=>ce.AvgBarsLosingTrades)),
                new EmptyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>(""),
                new PercentColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Return On Initial Capital", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.ReturnOnInitialCapital)),
                new PercentColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Annual Rate of Return", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.AnnualReturnRate)),
                new PercentColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>(" with Capitalization", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.AnnualReturnRateCapitalization)),
                new EmptyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>(""),
                new Column<int>("# bars", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, int>.ReadCallback(ce=>ce.BarCount)),
                new Column<System.DateTime>("From Date", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, System.DateTime>.ReadCallback(ce=>ce.FromDate)),
                new Column<System.TimeSpan>("Trading Period", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, System.TimeSpan>.ReadCallback(ce=>ce.TradingPeriod)),
                new EmptyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>(""),
                new MoneyColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("Max. Drawdown", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.MaxDrawdownValue)),
                new Column<System.DateTime>("Date", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, System.DateTime>.ReadCallback(ce=>ce.MaxDrawdownDate)),
                new PercentColumn<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics>("% of Capital", new Field<BRIRETO.Clients.Charts.Custom.Strategy.Stats.Statistics, double>.ReadCallback(s=>s.MaxDrawdownPercent)),
            });
        }
    }
}
