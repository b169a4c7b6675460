/*
 * Lays out strategy sub-statistics as two groups, Sharpe and linear regression. Each group is a
 * titled EmptyColumn followed by a nested view that reads the matching stats object from SubStats
 * and shows its numbers in its own columns.
 */
using BRIRETO.Clients.Charts.Custom.Strategy.Stats;
using BRIRETO.Clients.WinForms.Panels.AccountSummary.ListView;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI.Statistics
{
    internal class SubStatsExtView : ExtView<SubStats>
    {
        public SubStatsExtView()
        {
            AddColumns(new EmptyColumn<SubStats>("Sharpe"));
            AddView(new Column<SubStats, SharpeStats>("SharpeStats", ss => ss.SharpeStats), new SharpStatisticsExtView());

            AddColumns(new EmptyColumn<SubStats>("Linear Regression"));
            AddView(new Column<SubStats, LinearRegStats>("LinearRegStats", ss => ss.LinearRegStats), new LinearRegStatisticsExtView());
        }

        /// <summary>
        /// Shows mean, standard deviation and Sharpe ratio. The #0.0000 format always prints at
        /// least one integer digit and four decimals, so 1.5 shows as 1.5000 and 0.25 as 0.2500.
        /// </summary>
        internal class SharpStatisticsExtView : ExtView<SharpeStats>
        {
            public SharpStatisticsExtView()
            {
                var formatter = new StringFormatter<double>("#0.0000");
                AddColumns(new Column<SharpeStats, double>("Mean", formatter, ss => ss.Mean),
                           new Column<SharpeStats, double>("Std.Dev.", formatter, ss => ss.SD),
                           new Column<SharpeStats, double>("Sharpe", formatter, ss => ss.Sharpe));
            }
        }

        /// <summary>
        /// Uses the same four-decimal format for mean, slope, mean square error and correlation.
        /// Each view builds its own formatter instance.
        /// </summary>
        internal class LinearRegStatisticsExtView : ExtView<LinearRegStats>
        {
            public LinearRegStatisticsExtView()
            {
                var formatter = new StringFormatter<double>("#0.0000");
                AddColumns(new Column<LinearRegStats, double>("Mean", formatter, ss => ss.Mean),
                           new Column<LinearRegStats, double>("Slope", formatter, ss => ss.Slope),
                           new Column<LinearRegStats, double>("Sqr. Error", formatter, ss => ss.MeanSquareError),
                           new Column<LinearRegStats, double>("Correlation", formatter, ss => ss.Correlation));
            }
        }
    }
}
