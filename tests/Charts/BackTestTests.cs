using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Internal;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Custom.Strategy;
using BRIRETO.Clients.Charts.Custom.Strategy.Stats;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using Moq;
using Xunit;
using Bar = BRIRETO.Clients.Charts.Utils.Bar;

namespace BRIRETO.Tests.Charts
{
    // A strategy back-tested over the chart's bars (Custom/Strategy): the runner replays each bar as
    // ticks (open, extremes, close), the strategy's market orders fill at the next bar's open in the
    // simulated exchange, and the statistics count the trades.
    [Collection("WinForms")]
    public class BackTestTests
    {
        /// <summary>Long while the 2-bar average of closes is above the 4-bar one: enters and exits on the crossings.</summary>
        [Strategy("Crossover")]
        public class Crossover : CustomStrategy
        {
            protected override void Process()
            {
                var close = TradeEngine.Runner.History.Close; // [0]: the bar that has just opened
                if (close.Length < 6) return;
                bool Above(int from) => Enumerable.Range(from, 2).Average(i => (double)close[i]) > Enumerable.Range(from, 4).Average(i => (double)close[i]);
                if (Above(1) && !Above(2))
                    TradeEngine.EntryOrder(OrderSide.Buy, 1, OrderType.Market, 0, "LE", SignalFlags.None);
                if (!Above(1) && Above(2))
                    TradeEngine.ExitOrder(OrderSide.Sell, 1, OrderType.Market, 0, "LX", SignalFlags.None, string.Empty, false);
            }
        }

        /// <summary>Places a buy stop at 12 when bar 7 (open 11, low 10, high 13) opens.</summary>
        [Strategy("StopEntry")]
        public class StopEntry : CustomStrategy
        {
            protected override void Process()
            {
                if (TradeEngine.Runner.History.Close.Length == 8)
                    TradeEngine.EntryOrder(OrderSide.Buy, 1, OrderType.Stop, 12, "SE", SignalFlags.None);
            }
        }

        /// <summary>Buys at market on every second completed bar and sells on the others.</summary>
        [Strategy("Alternate")]
        public class Alternate : CustomStrategy
        {
            protected override void Process()
            {
                if (TradeEngine.Runner.History.Close.Length % 2 == 0)
                    TradeEngine.EntryOrder(OrderSide.Buy, 1, OrderType.Market, 0, "AE", SignalFlags.None);
                else
                    TradeEngine.ExitOrder(OrderSide.Sell, 1, OrderType.Market, 0, "AX", SignalFlags.None, string.Empty, false);
            }
        }

        /// <summary>Buys 3 at bar 7's open, then sells 1 of them at each of the next three bars' opens (each exit named apart: a named exit leaves an entry once).</summary>
        [Strategy("PartialExits")]
        public class PartialExits : CustomStrategy
        {
            protected override void Process()
            {
                var bars = TradeEngine.Runner.History.Close.Length;
                if (bars == 8)
                    TradeEngine.EntryOrder(OrderSide.Buy, 3, OrderType.Market, 0, "PE", SignalFlags.None);
                if (bars >= 9 && bars <= 11)
                    TradeEngine.ExitOrder(OrderSide.Sell, 1, OrderType.Market, 0, "PX" + bars, SignalFlags.None, "PE", false);
            }
        }

        /// <summary>At bar 7 writes a text and draws a trendline at the bar, then moves them to the bars before it (the chart's bars are of 2020).</summary>
        [Strategy("MovedMarks")]
        public class MovedMarks : CustomStrategy
        {
            internal static (int Text, int LineBegin, int LineEnd) Moved;

            protected override void Process()
            {
                if (TradeEngine.Runner.History.Close.Length != 8)
                    return;
                var at = TradeEngine.Runner.CurrentTime;
                var text = DrawingObjects.Text.New(at, 11, "Entry");
                var line = DrawingObjects.Trendline.New(1200106, 1006, 11, 1200106, 1007, 12);
                // 2020-01-06 10:05 and 10:04, as EasyLanguage dates (years since 1900) and times
                Moved = (DrawingObjects.Text.SetLocation(text, 1200106, 1005, 12),
                    DrawingObjects.Trendline.SetBegin(line, 1200106, 1004, 10), DrawingObjects.Trendline.SetEnd(line, 1200106, 1005, 12));
            }
        }

        private static readonly double[] Closes = { 10, 10, 10, 10, 10, 10, 11, 12, 13, 14, 13, 12, 11, 10, 9, 9, 9, 10, 12, 14, 15, 14, 12, 10, 9 };

        internal static void Compose() { }

        static BackTestTests()
        {
            if (Global.Client == null)
                Global.Client = new Mock<IGFAdminClient> { DefaultValue = DefaultValue.Mock }.Object;
            // composed once a process: composing again would point the charts' services at an uninitialized container
            if (StaticAccess.GetStrategyContext == null)
                ChartsCompositionRoot.Compose().GetInstance<StaticAccess>();
            Register();
        }

        /// <summary>The test strategies put in the charts' strategy list, as the indicator library registers a built strategy (there by the assembly's CI reference).</summary>
        internal static void Register()
        {
            var strategies = typeof(StrategyRegistry).GetField("_strategies", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(StaticAccess.GetStrategyContext);
            foreach (var type in new[] { typeof(Crossover), typeof(StopEntry), typeof(Alternate), typeof(PartialExits), typeof(MovedMarks) })
            {
                var context = StaticAccess.CreateTimeSeriesContext.Create(type).IfNone(() => throw new InvalidOperationException());
                if (!StaticAccess.IsStrategyAvailable.Get(context.StrategyAttributeName))
                    strategies.GetType().GetMethod("Add").Invoke(strategies, new object[] { context.StrategyAttributeName, context });
            }
        }

        internal static HistoryTimeSeries Master()
        {
            var contract = new Mock<IContract>();
            contract.SetupGet(c => c.Symbol).Returns("ESZ9");
            contract.SetupGet(c => c.BaseSymbol).Returns("ES");
            contract.SetupGet(c => c.TickSize).Returns(1.0);
            contract.SetupGet(c => c.ContractSize).Returns(50);
            var timeframe = new Timeframe(BarUnit.Minutes, 1);
            var contractInfo = new ContractInfo(contract.Object);
            var bars = new BarList();
            var time = new DateTime(2020, 1, 6, 10, 0, 0);
            var open = Closes[0];
            foreach (var close in Closes)
            {
                bars.Add(new Bar(time, open, 100, 10) { Close = close, High = Math.Max(open, close) + 1, Low = Math.Min(open, close) - 1, CloseTimestamp = time.AddMinutes(1) });
                open = close;
                time = time.AddMinutes(1);
            }
            contractInfo.Add(bars, timeframe);
            return new HistoryTimeSeries { Profile = new ChartProfile(), CurrentTimeframe = timeframe, ContractInfo = contractInfo };
        }

        internal static QuickBackTestRunner RunBackTest(IStrategy strategy)
        {
            var master = Master();

            var config = new StrategyHostConfig { CustomCommission = true, BackTestPeriodUnit = BackTestPeriodUnit.Bar, BackTestPeriod = Closes.Length };
            config.Strategies.Add(strategy);
            // the runner reports its orders to the chart's window; a chart control stands for the chart panel
            var chart = (ChartPanel)FormatterServices.GetUninitializedObject(typeof(ChartPanel));
            GC.SuppressFinalize(chart);
            chart.ChartControl = new ChartControl();
            chart.ChartControl.CreateControl();

            var runner = QuickBackTestRunner.CreateBackTestRunner(config, master, chart, true);
            runner.Run();
            return runner;
        }

        [Fact]
        public void CrossoverStrategyTradesAtTheNextBarsOpen()
        {
            var runner = RunBackTest(new Crossover());
            var trades = runner.Statistics.Trades;

            Assert.Equal(new[] { (11.0, 12.0), (10.0, 12.0) }, trades.Select(t => (t.EntryPrice, t.ExitPrice)));
            Assert.All(trades, t => Assert.True(t.Closed));
            Assert.Equal(new[] { "LE", "LE" }, trades.Select(t => t.EntrySignal));
            Assert.Equal(2, runner.Statistics.WinningTrades);
            Assert.Equal((12 - 11 + 12 - 10) * 50, runner.Statistics.TotalNetProfit, 6);
            Assert.Equal(RunnerState.Stopped, runner.State);
        }

        [Fact]
        public void StopOrderFillsAtItsPriceWhenTheBarPassesThroughIt()
        {
            var trade = RunBackTest(new StopEntry()).Statistics.Trades.Single();

            Assert.Equal(12, trade.EntryPrice);
            Assert.False(trade.Closed);
        }

        [Fact]
        public void EntryExitedOneContractAtATimeSplitsIntoOneClosedTradePerExit()
        {
            var stats = RunBackTest(new PartialExits()).Statistics;

            // the 3 contracts bought at bar 7's open (11) leave one a bar, at the next bars' opens: 12, 13 and 14
            Assert.Equal(new[] { (1, 12.0), (1, 13.0), (1, 14.0) }, stats.Trades.Select(t => (t.Qty, t.ExitPrice)));
            Assert.Equal(new[] { 11.0, 11.0, 11.0 }, stats.Trades.Select(t => t.EntryPrice));
            Assert.All(stats.Trades, t => Assert.True(t.Closed));
            Assert.Equal(0, stats.CurrentContracts);
        }

        [Fact]
        public void TextAndTrendlineOfAStrategyMoveToEarlierBarsOfTheBackTest()
        {
            MovedMarks.Moved = (-1, -1, -1);

            RunBackTest(new MovedMarks());

            Assert.Equal((0, 0, 0), MovedMarks.Moved);
        }

        [Fact]
        public void StatisticsOfANetLiquidationSeriesGiveItsSharpeRatioAndRegressionLine()
        {
            var stats = new SubStats("Trades", new double[] { 100, 110, 105, 120, 125 }, 1, SharpeMode.Values);

            // the Sharpe ratio of the changes (10, -5, 15, 5): mean 6.25 over their standard deviation
            Assert.Equal(6.25, stats.SharpeStats.Mean, 9);
            Assert.Equal(7.395099729, stats.SharpeStats.SD, 9);
            Assert.Equal(0.845154255, stats.SharpeStats.Sharpe, 9);
            // the least-squares line through the values: 112 at the middle, rising 6 a step
            Assert.Equal(112, stats.LinearRegStats.Mean, 9);
            Assert.Equal(6, stats.LinearRegStats.Slope, 9);
            Assert.Equal(Math.Sqrt(14), stats.LinearRegStats.MeanSquareError, 9);
            Assert.Equal(0.914991422, stats.LinearRegStats.Correlation, 9);
        }
    }

    // A NinjaTrader indicator script (Custom/NinjaTrader, the script compiler): it names the API by the
    // NinjaTrader namespaces and compiles against the charts' compatibility layer.
    [Collection("WinForms")]
    public class NinjaTraderScriptTests
    {
        public NinjaTraderScriptTests() => BackTestTests.Compose();

        [Fact]
        public void IndicatorScriptCompilesIntoAnIndicatorWithItsPlot()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            var script = Path.Combine(dir, "MyAvg.ntcs");
            File.WriteAllText(script, @"using System;
using System.Drawing;
using NinjaTrader.Cbi;
using NinjaTrader.Data;
using NinjaTrader.Gui.Chart;

namespace NinjaTrader.Indicator
{
    public class MyAvg : Indicator
    {
        protected override void Initialize()
        {
            Add(new Plot(Color.Orange, PlotStyle.Line, ""Avg""));
            Overlay = true;
        }

        protected override void OnBarUpdate()
        {
            Value.Set((Close[0] + Close[Math.Min(1, CurrentBar)]) / 2);
        }
    }
}");
            var errors = StaticAccess.NinjaTraderCompilerFactory.Create().Compile(script, Path.Combine(dir, "MyAvg.dll")).Where(e => !e.IsWarning);

            Assert.Empty(errors.Select(e => e.ToString()));
            var type = Assembly.Load(File.ReadAllBytes(Path.Combine(dir, "MyAvg.dll"))).GetTypes().Single(t => t.Name == "MyAvg");
            var indicator = (BRIRETO.Clients.Charts.Custom.NinjaTrader.Indicator.IndicatorBase)Activator.CreateInstance(type);
            Assert.Equal("Avg", indicator.MainSeries.Name);
        }
    }
}
