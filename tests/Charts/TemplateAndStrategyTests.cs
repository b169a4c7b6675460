using System;
using System.IO;
using BRIRETO.Clients.Charts.Custom.Strategy;
using System.Linq;
using System.Reflection;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.Charts;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.WinForms.Classes.Global;
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Threading;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Tests.ClientsWinForms;
using BRIRETO.WinForms.Docking;
using Xunit;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Tests.Charts
{
    // Chart templates and strategies in the chart the Trader's client opens on the stand-in server's bars,
    // calculated by the charts' default (multi-threaded) pool.
    public partial class ChartTests
    {
        private ChartPanel OpenChart(IContract contract = null)
        {
            ChartStub.CreateChart(contract ?? _trader.Contract);
            var chart = ViewManager.Manager.GetPanels<ChartPanel>().Last();
            chart.State = new ChartLoadState(new Timeframe(BarUnit.Minutes, 1), chart.State);
            _trader.Pump(() => chart.Profile.MasterSeries.MainSeries.Count > 20);
            return chart;
        }

        private static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        private static void CaseClick(Action action, object @case) =>
            typeof(Action).GetMethod("OnCaseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(action, new[] { action, @case });

        [Fact]
        public void Template_with_a_moving_average_applied_to_a_second_chart_plots_the_average()
        {
            ChartConfig.Instance.ChartExecutionMode = ChartExecutionMode.MultiThreading;
            Pool.Reset();
            try
            {
                var first = OpenChart();
                var average = (MovingAverage)StaticAccess.GetTimeSeriesContexts.Get().First(c => c.TimeSeriesType == typeof(MovingAverage)).CreateInstance();
                average.Window = 3;
                average.Profile = first.Profile;
                average.Input = "Close:" + first.Profile.MasterSeries.Title;
                first.Profile.Areas[0].Add(average);
                first.Profile.Name = "Three-bar average";
                // its price axis frozen (Area > Freeze) at the first contract's prices, as laid out when drawn
                first.ChartControl.Refresh();
                first.ChartControl.SelectedArea = first.ChartControl.Areas[0];
                Field<Action>(first, "actFreeze").Execute();
                ProfileStorage.Instance.Save(first.Profile);

                // a chart of another contract takes the template from its Apply Template menu
                var second = OpenChart(_trader.Front("GC"));
                var template = Field<Action>(second, "actApplyTemplate").Cases.Cast<ChartProfile>().Single(p => p.Name == "Three-bar average");
                CaseClick(Field<Action>(second, "actApplyTemplate"), template);
                var master = second.Profile.MasterSeries;
                var plotted = second.Profile.Indicators.OfType<MovingAverage>().Single();
                _trader.Pump(() => master.MainSeries.Count > 20 && plotted.MainSeries.Count == master.MainSeries.Count && !double.IsNaN(plotted.MainSeries[master.MainSeries.Count - 1, SeriesOrder.Direct]));
                var closes = Enumerable.Range(8, 3).Select(i => master.MainSeries[i, SeriesOrder.Direct]);
                Assert.Equal(closes.Average(), plotted.MainSeries[10, SeriesOrder.Direct], 6);
                // its price axis, laid out as the chart is drawn, spans its own prices and not the first contract's
                second.ChartControl.Refresh();
                var axis = master.MainSeries.AxisY;
                Assert.InRange(master.LastClose, axis.Minimum, axis.Maximum);
                Assert.True(axis.Maximum < first.Profile.MasterSeries.LastClose, $"{axis.Minimum}..{axis.Maximum}");
                Assert.False(double.IsNaN(first.Profile.Areas[0].PrimaryAxis.UpperBound)); // the first chart keeps its frozen axis
                ProfileStorage.Instance.Remove("Three-bar average");
            }
            finally
            {
                ChartConfig.Instance.ChartExecutionMode = ChartExecutionMode.SingleThreading;
                Pool.Reset();
            }
        }

        [Fact]
        public void Template_applied_to_a_chart_keeps_its_bar_count_and_the_chart_comes_back_with_its_bars_after_a_restart()
        {
            ViewManager.Manager.ClearAll();
            var chart = OpenChart();
            var bars = chart.ChartControl.AxisX.ViewSize;
            chart.Profile.Name = "Own bars";
            ProfileStorage.Instance.Save(chart.Profile);
            var apply = Field<Action>(chart, "actApplyTemplate");
            CaseClick(apply, apply.Cases.Cast<ChartProfile>().Single(p => p.Name == "Own bars"));
            ProfileStorage.Instance.Remove("Own bars");
            _trader.Pump(() => chart.Profile.MasterSeries.MainSeries.Count > bars);
            // give or take the bars the price axis's width takes or leaves while the bars load: its labels make it 24 or
            // 43 pixels wide (about 3 bars) by the prices in view, and it can change so at the swap and again at the restart
            Assert.InRange(chart.ChartControl.AxisX.ViewSize, bars - 10, bars + 10);

            // File > Exit saves the workspace, the next start restores it
            ViewManager.Manager.Shutdown();
            var layout = ViewManager.Manager.Layout;
            ViewManager.Manager.ClearAll();
            ViewManager.Manager.Layout = layout;
            ViewManager.Manager.ShowAllWindows();
            var restored = ViewManager.Manager.GetPanels<ChartPanel>().Single();
            _trader.Pump(() => restored.Profile.MasterSeries.MainSeries.Count > bars);
            Assert.InRange(restored.ChartControl.AxisX.ViewSize, bars - 10, bars + 10);
        }

        /// <summary>Chart menu > New Chart, a contract picked in the Symbol Lookup: the new chart, drawn once and laid out again wider
        /// before its bars come, opens at the first chart's timeframe and view size and gets its bars.</summary>
        [Fact]
        public void New_chart_from_a_charts_menu_opens_at_its_timeframe_and_view_size_and_gets_its_bars()
        {
            var first = OpenChart();
            var chart = (ChartPanel)typeof(ChartPanel).GetMethod("CreateNewViewForContract", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { first, _trader.Front("CL") }); // a contract no other chart test loads: its bars still to come
            ViewManager.Manager.Activate(chart, true); // as actNewChart_Click
            var control = chart.ChartControl;
            Assert.Equal(0, chart.Profile.MasterSeries.MainSeries.Count);
            foreach (var width in new[] { 200, 200, 900 })
            {
                control.Width = width;
                control.RefreshBuffer(true);
            }
            // the empty chart rescaled itself to 10 bars on each refresh and asked for the next one without end
            Assert.Equal(first.State.ViewSize, chart.State.ViewSize);
            _trader.Pump(() => chart.Profile.MasterSeries.MainSeries.Count > 20);
            Assert.Equal(first.State.Timeframe, chart.State.Timeframe);
            // give or take the bars the price axis's width takes or leaves
            Assert.InRange(control.AxisX.ViewSize, first.State.ViewSize - 5, first.State.ViewSize + 5);
        }
    
        /// <summary>An EasyLanguage crossover strategy saved in the library's import folder (where the strategy editor saves) and built.</summary>
        private static (string Name, string Bin) BuildCrossover()
        {
            var name = "Cross" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var folder = Directory.CreateDirectory(Path.Combine(StaticAccess.GetLibraryPath.Get(), "import")).FullName;
            var file = Path.Combine(folder, name + ".elts");
            File.WriteAllText(file, "Inputs: Fast(2), Slow(4);\r\n" +
                "If Average(Close, Fast) crosses above Average(Close, Slow) then Buy next bar at market;\r\n" +
                "If Average(Close, Fast) crosses below Average(Close, Slow) then Sell next bar at market;");
            var ciRef = StaticAccess.CreateCiRef.Create(file);
            var error = StaticAccess.BuildCiRef.Build(ciRef, true);
            Assert.True(error.IsNone, error.Map(e => e.ToString()).IfNone(""));
            return (name, ciRef.BinFilePath);
        }

        [Fact]
        public void Back_test_of_a_built_EL_crossover_lists_its_trades_over_known_bars()
        {
            var (name, _) = BuildCrossover();
            var strategy = (IStrategy)StaticAccess.GetStrategyContext.GetByStrategyName(name).IfNone(() => throw new InvalidOperationException()).CreateInstance();

            var runner = BackTestTests.RunBackTest(strategy);

            // the 2-bar average of closes crosses above the 4-bar one at bars 6 and 17: bought at the next bars' opens
            Assert.Equal(new[] { 11.0, 10.0 }, runner.Statistics.Trades.Select(t => t.EntryPrice));
            Assert.All(runner.Statistics.Trades, t => Assert.True(t.Closed));
            Assert.Equal(new DateTime(2020, 1, 6), runner.Statistics.FromDate.Date);
        }

        [Fact]
        public void Built_strategy_is_kept_and_registered_when_the_bin_folder_is_loaded_at_the_next_start()
        {
            var (name, bin) = BuildCrossover();
            // the next start loads each file the bin folder lists
            var listed = Directory.GetFiles(StaticAccess.GetCompiledCiFolderPath.Get(), "*.ind").Single(f => Path.GetFileNameWithoutExtension(f) == name);

            StaticAccess.LoadCiFromPath.Load(listed);

            Assert.True(File.Exists(bin));
            Assert.True(StaticAccess.IsStrategyAvailable.Get(name));
        }

        [Fact]
        public void Strategy_switched_to_auto_trading_sends_its_orders_to_the_server()
        {
            ChartStub.CreateChart(_trader.Contract);
            var chart = ViewManager.Manager.GetPanels<ChartPanel>().Last();
            chart.State = new ChartLoadState(new Timeframe(BarUnit.SecondBar, 2), chart.State);
            _trader.Pump(() => chart.Profile.MasterSeries.MainSeries.Count > 20);
            BackTestTests.Register();

            // the Strategies dialog's OK: the strategy on the chart, its account chosen
            var config = chart.StrategyHost.Config.Clone();
            config.Strategies.Add(new BackTestTests.Alternate());
            config.ExecutionAccount = _trader.Client.Accounts.Get().Single().Spec;
            // the account's position and working orders are the other chart tests': not the strategy's to match
            config.SyncCheckPosition = config.SyncCheckWorkingOrders = false;
            config.BackTestPeriodUnit = BackTestPeriodUnit.Bar;
            config.BackTestPeriod = 20;
            config.AskConfirmations = false;
            chart.StrategyHost.ApplySettings(config);
            var auto = Field<Action>(chart, "actAutoTrading");
            _trader.Pump(() => auto.Enabled);
            var orders = _trader.Client.Orders;
            var count = orders.Get().Count;
            auto.Execute();

            _trader.Pump(() => orders.Get().Count > count);
            var sent = orders.Get().Last();
            Assert.Equal(BRIRETO.Api.Values.Orders.OrderType.Market, sent.Type);
            _trader.Pump(() => sent.CurrentState == BRIRETO.Api.Values.Orders.OrderState.Filled); // filled by the server
            auto.Execute(); // back to simulation: the other tests' account takes no more of its orders
        }

        /// <summary>A strategy's stop order the server fails for its trigger price goes again as a market order, and only so: the strategy
        /// order is not complete, so its position does not send its orders once more.</summary>
        [Fact]
        public void Strategy_stop_failed_for_its_trigger_price_goes_again_only_as_a_market_order()
        {
            var chart = OpenChart();
            chart.StrategyHost.Config.AskConfirmations = false;
            var account = _trader.Client.Accounts.Get().Single();
            var engine = new RealTimeTradeEngine(new RealTimeRunner(chart.StrategyHost), account.Spec, _ => { });
            var draft = new BRIRETO.Clients.WinForms.Classes.Drafts.UINewOrderDraft
            {
                Contract = _trader.Contract, Side = BRIRETO.Api.Values.Orders.OrderSide.Buy, Quantity = 1,
                Type = BRIRETO.Api.Values.Orders.OrderType.Stop, Price = _trader.Contract.CurrentPrice.AskPrice, Account = LanguageExt.Prelude.Some(account)
            };
            var order = new TORLAFENStrategyOrder(engine, draft, "Entry", new BackTestTests.Alternate(), SignalFlags.None, null, false);
            var position = new StrategyPosition(engine, order);
            order.Position = position;
            position.Working.Add(order);
            engine.Positions.Add(position);
            // the stop as the server reports it: failed, the market having passed its price
            var failed = new Moq.Mock<BRIRETO.Api.Orders.IOrder> { DefaultValue = Moq.DefaultValue.Mock };
            failed.SetupGet(o => o.ID).Returns(BRIRETO.Api.Orders.OrderID.Create(-54011));
            failed.SetupGet(o => o.Type).Returns(BRIRETO.Api.Values.Orders.OrderType.Stop);
            failed.SetupGet(o => o.CurrentState).Returns(BRIRETO.Api.Values.Orders.OrderState.Failed);
            failed.SetupGet(o => o.IsFinalState).Returns(true);
            failed.Setup(o => o.States.Current.Comments).Returns("Invalid trigger price");
            failed.Setup(o => o.Commands.Pending).Returns((BRIRETO.Api.Orders.Commands.ICommand)null);
            order.TORLAFENOrder = failed.Object;
            var labeling = BRIRETO.WinForms.Classes.UIGlobal.Labeling;
            BRIRETO.WinForms.Classes.UIGlobal.Labeling = labeling ?? new BRIRETO.WinForms.LabelingConfig(); // as the Trader's start sets it: the title of its alerts
            Field<System.Collections.Generic.Dictionary<BRIRETO.Api.Orders.OrderID, TORLAFENStrategyOrder>>(engine, "_sentOrders").Add(failed.Object.ID, order);
            var before = _trader.Client.Orders.Get().ToList();
            try
            {
                typeof(RealTimeTradeEngine).GetMethod("OnOrderStateChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(engine, new object[] { failed.Object });

                var sent = Assert.Single(_trader.Client.Orders.Get().Except(before));
                Assert.Equal(order.TORLAFENOrder.ID, sent.ID);
                Assert.Equal(BRIRETO.Api.Values.Orders.OrderType.Market, sent.Type);
            }
            finally
            {
                engine.Dispose();
                BRIRETO.WinForms.Classes.UIGlobal.Labeling = labeling;
                System.Windows.Forms.Application.OpenForms.OfType<BRIRETO.WinForms.Dialogs.Messages.MessageDialog>().ToList().ForEach(f => f.Close());
            }
        }
    }
}
