using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.Charts;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Controls;
using BRIRETO.Clients.Charts.Controls.Chart;
using BRIRETO.Clients.Charts.Custom.Strategy;
using BRIRETO.Clients.Charts.Custom.Strategy.UI;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.TimeSeries.Indicators.Summators;
using BRIRETO.Clients.Charts.TimeSeries.Simple;
using BRIRETO.Clients.Charts.TradeMode;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Tests.ClientsWinForms;
using BRIRETO.WinForms.Classes;
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;
using BRIRETO.WinForms.Docking;
using BRIRETO.Api.Values.Orders;
using Moq;
using System.Windows.Forms;
using Xunit;
using Bar = BRIRETO.Clients.Charts.Utils.Bar;

namespace BRIRETO.Tests.Charts
{
    // The chart plug-in joined to the Trader's client logged in to the stand-in server: a chart opens
    // for a contract and loads its bars, a coarser timeframe brings bars that fold the finer ones, the
    // built-in indicators calculate over the chart's bars, the line tool draws where the mouse is dragged,
    // and templates go to the settings file.
    [Collection("WinForms")]
    public partial class ChartTests : IClassFixture<TraderFixture>
    {
        private static bool _joined;
        private readonly TraderFixture _trader;

        public ChartTests(TraderFixture trader)
        {
            _trader = trader;
            Join(trader);
        }

        /// <summary>The chart plug-in joined once a process to the fixture's client (composing again would re-point the charts' services).</summary>
        internal static void Join(TraderFixture trader)
        {
            // the data hub is one per process and listens to the client it met first: other tests' clients came before this one
            typeof(DataHub).GetMethod("Unhook", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(DataHub.Instance, null);
            DataHub.Instance.Hook();
            if (_joined) return;
            _joined = true;
            ChartConfig.Instance.ChartExecutionMode = ChartExecutionMode.SingleThreading;
            ChartsCompositionRoot.Compose().GetInstance<IInitializeCharts>().Initialize(trader.Client, ViewManager.Manager);
        }

        private ChartPanel OpenChart(Timeframe timeframe)
        {
            ChartStub.CreateChart(_trader.Contract);
            var chart = ViewManager.Manager.GetPanels<ChartPanel>().Last();
            chart.State = new ChartLoadState(timeframe, chart.State);
            _trader.Pump(() => chart.Profile.MasterSeries.MainSeries.Count > 20);
            return chart;
        }

        private static Bar[] Bars(ChartPanel chart) => chart.Profile.MasterSeries.ContractInfo.History.Get(chart.State.Timeframe).ToArray();

        [Fact]
        public void Chart_opens_for_the_contract_and_a_coarser_timeframe_folds_the_finer_bars()
        {
            var minute = OpenChart(new Timeframe(BarUnit.Minutes, 1));
            Assert.Same(_trader.Contract, minute.Contract);
            var ones = Bars(minute);

            // 5 minutes chosen from the chart's timeframe menu
            var periods = (BRIRETO.WinForms.ActionList.Action)typeof(ChartPanel).GetField("actPeriods", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(minute);
            typeof(BRIRETO.WinForms.ActionList.Action).GetMethod("OnCaseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(periods, new object[] { periods, new Timeframe(BarUnit.Minutes, 5) });
            Assert.Equal(new Timeframe(BarUnit.Minutes, 5), minute.State.Timeframe);
            _trader.Pump(() => Bars(minute).Length > 10);
            var fives = Bars(minute);
            Assert.All(fives, b => Assert.Equal(0, b.Time.Minute % 5));
            // bars before the last (still open) ones: the 5-minute bar spans the 1-minute bars of its five minutes
            foreach (var five in fives.Where(b => b.Time.AddMinutes(10) < ones.Last().Time && b.Time >= ones.First().Time))
            {
                var part = ones.Where(b => b.Time >= five.Time && b.Time < five.Time.AddMinutes(5)).ToArray();
                Assert.Equal(part.First().Open, five.Open);
                Assert.Equal(part.Last().Close, five.Close);
                Assert.Equal(part.Max(b => b.High), five.High);
                Assert.Equal(part.Min(b => b.Low), five.Low);
            }
        }

        private static void Mouse(ChartPanel chart, string handler, MouseButtons button, int x, int y) =>
            typeof(ChartPanel).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(chart, new object[] { chart.ChartControl, new MouseEventArgs(button, 1, x, y, 0) });

        [Fact]
        public void Chart_trades_at_market_and_at_a_clicked_price_and_moves_an_order_by_its_line()
        {
            var chart = OpenChart(new Timeframe(BarUnit.Minutes, 1));
            chart.TradingMode = true;
            Global.GlobalConfig.Alerts.ConfirmationModify = false;
            var orders = _trader.Client.Orders;

            var count = orders.Get().Count;
            typeof(ChartPanel).GetMethod("actBuyMKT_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, new object[] { chart, EventArgs.Empty });
            _trader.Pump(() => orders.Get().Count > count);
            Assert.Equal((OrderSide.Buy, OrderType.Market), (orders.Get().Last().Side, orders.Get().Last().Type));

            // a left click below the market buys there with a limit order, which the chart then traces
            chart.ChartControl.Refresh(); // the price axis laid out over the bars as they are now
            var master = chart.Profile.MasterSeries;
            var price = master.LastClose - 10 * master.ContractInfo.TickSize;
            var x = chart.ChartControl.WorkingArea.Left + 200;
            count = orders.Get().Count;
            Mouse(chart, "chart_MouseUp", MouseButtons.Left, x, (int)master.MainSeries.AxisY.ValueToClient(price));
            _trader.Pump(() => orders.Get().Count > count);
            var limit = orders.Get().Last();
            Assert.Equal((OrderSide.Buy, OrderType.Limit, price), (limit.Side, limit.Type, limit.Price));

            // its price box dragged up modifies the order to a higher price
            chart.ChartControl.Refresh();
            var traced = Assert.Single(((TracingService)typeof(ChartPanel).GetField("_tracingService", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart))
                .OrderList.Where(o => Equals(o.Order?.ID, limit.ID)));
            var box = new System.Drawing.Point(chart.ChartControl.WorkingArea.Left + traced.ModifyRect.X + 2, chart.ChartControl.WorkingArea.Top + traced.ModifyRect.Y + 2);
            Mouse(chart, "chart_MouseDown", MouseButtons.Left, box.X, box.Y);
            Mouse(chart, "chart_MouseMove", MouseButtons.Left, box.X, box.Y - 30);
            Mouse(chart, "chart_MouseUp", MouseButtons.Left, box.X, box.Y - 30);
            _trader.Pump(() => limit.Price > price);
        }

        [Fact]
        public void Chart_buy_with_its_strategy_on_declined_at_the_strategys_confirmation_is_not_put_again_as_a_plain_order()
        {
            var chart = OpenChart(new Timeframe(BarUnit.Minutes, 1));
            chart.TradingMode = true;
            var strategy = (BRIRETO.WinForms.ActionList.Action)Field(chart, "actStrategy");
            _trader.Pump(() => strategy.Enabled);
            var gl = strategy.Cases.Cast<object>().Single(c => c?.ToString() == "GL");
            typeof(BRIRETO.WinForms.ActionList.Action).GetMethod("OnCaseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(strategy, new[] { null, gl });
            strategy.Execute();
            var quantity = (ToolQtyEditor)Field(chart, "tsQtyEditor");
            quantity.Value = quantity.Increment; // the strategy's quantity typed in the chart's quantity box
            // each confirmation the Trader asks is answered No
            var asked = new System.Collections.Generic.List<string>();
            void Decline(object sender, EventArgs e)
            {
                var dialog = Application.OpenForms.OfType<BRIRETO.WinForms.Dialogs.Messages.MessageDialog>().FirstOrDefault(d => d.Visible);
                if (dialog == null) return;
                asked.Add(dialog.Text);
                dialog.btnCancel.PerformClick();
            }
            Global.GlobalConfig.Alerts.ConfirmationOrder = true;
            Application.Idle += Decline;
            try
            {
                typeof(ChartPanel).GetMethod("actBuyMKT_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, new object[] { chart, EventArgs.Empty });
            }
            finally
            {
                Application.Idle -= Decline;
                Global.GlobalConfig.Alerts.ConfirmationOrder = false;
                strategy.Execute();
            }

            Assert.StartsWith("Strategy", Assert.Single(asked));
        }

        [Fact]
        public void Line_tool_draws_a_line_from_where_the_mouse_is_pressed_to_where_it_is_released()
        {
            var chart = OpenChart(new Timeframe(BarUnit.Minutes, 1));
            var control = chart.ChartControl;
            control.Refresh();
            // the line tool, chosen, waits for its placement
            ((BRIRETO.WinForms.ActionList.Action)typeof(ChartPanel).GetField("actLine", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart)).Execute();
            var area = control.Areas[0];
            var from = new System.Drawing.Point(control.WorkingArea.Left + 100, (int)area.PhysicalY + 50);
            var to = new System.Drawing.Point(from.X + 200, from.Y + 80);
            void Send(string handler, System.Drawing.Point at) => typeof(Control).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
            // the left button held while the mouse moves, as the display tells the window system
            var held = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("MouseState", BindingFlags.Static | BindingFlags.NonPublic);
            held.SetValue(null, MouseButtons.Left);
            try
            {
                Send("OnMouseDown", from);
                Send("OnMouseMove", to);
            }
            finally { held.SetValue(null, MouseButtons.None); }
            Send("OnMouseUp", to);

            var line = Assert.Single(area.DrawingObjects.List.ToList().OfType<BRIRETO.Clients.Charts.Details.Lines.Line>());
            Assert.Equal(control.AxisX.PixelsToPosition(from.X), line.Corner1.IndexX);
            var bars = control.AxisX.PixelsToPosition(to.X) - control.AxisX.PixelsToPosition(from.X);
            Assert.InRange(line.Corner2.IndexX - line.Corner1.IndexX, bars - 1, bars + 1);
            Assert.True(line.Corner2.Y < line.Corner1.Y, "dragged down, the line ends at a lower price");
        }

        /// <summary>The alert the chart fills in for a line or trend drawn halfway inside a channel indicator's last band, compiled
        /// as the chart's alert list does.</summary>
        private BRIRETO.Clients.Charts.Alerts.Alert AlertInsideBand(BRIRETO.Clients.Charts.Details.Lines.Line drawing, string fill)
        {
            var chart = OpenChart(new Timeframe(BarUnit.Minutes, 1));
            var profile = chart.Profile;
            var envelopes = Create<Envelopes>(profile, profile.MasterSeries, 5);
            envelopes.Percent = 5;
            profile.Areas[0].Add(envelopes);
            _trader.Pump(() => envelopes.MainSeries.Count == profile.MasterSeries.MainSeries.Count);
            var top = envelopes.GetReference("Top");
            var bottom = envelopes.GetReference("Bottom");
            var area = chart.ChartControl.Areas[0];
            drawing.Owner = area;
            drawing.Corner1.Y = drawing.Corner2.Y = ((double)top + (double)bottom) / 2;
            area.DrawingObjects.Add(drawing);

            var alert = new BRIRETO.Clients.Charts.Alerts.Alert(profile.Alerts);
            typeof(ChartPanel).GetMethod(fill, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(chart, new object[] { top, alert, drawing, (double)top });
            alert.Compile(profile);
            return alert;
        }

        /// <summary>An alert made on a trend that lies inside a channel indicator's last band names the trend by its id and waits
        /// for the band to stop holding the trend's levels.</summary>
        [Fact]
        public void Alert_on_a_trend_inside_a_channels_band_refers_to_the_trend_and_is_not_met_at_once()
        {
            var alert = AlertInsideBand(new BRIRETO.Clients.Charts.Details.Lines.Trend(), "FillTrendAlert");

            Assert.Equal(BRIRETO.Clients.Charts.Expressions.ExpressionState.Initialized, alert.Expression.State);
            Assert.False(alert.Expression.Evaluate(), alert.Expression.Text);
        }

        /// <summary>The same for a horizontal line inside the band.</summary>
        [Fact]
        public void Alert_on_a_line_inside_a_channels_band_refers_to_the_line_and_is_not_met_at_once()
        {
            var alert = AlertInsideBand(new BRIRETO.Clients.Charts.Details.Lines.Line(), "FillLineAlert");

            Assert.Equal(BRIRETO.Clients.Charts.Expressions.ExpressionState.Initialized, alert.Expression.State);
            Assert.False(alert.Expression.Evaluate(), alert.Expression.Text);
        }

        /// <summary>A new sell order of 5 at the bid, as the chart's traced orders hold it.</summary>
        private BRIRETO.Clients.Charts.TradeMode.TracedOrder NewOrder(OrderType type, Action<BRIRETO.Clients.WinForms.Classes.Drafts.UINewOrderDraft> extra = null)
        {
            var draft = new BRIRETO.Clients.WinForms.Classes.Drafts.UINewOrderDraft
            {
                Contract = _trader.Contract, Side = OrderSide.Sell, Quantity = 5, Type = type, Price = _trader.Contract.CurrentPrice.BidPrice
            };
            extra?.Invoke(draft);
            return new BRIRETO.Clients.Charts.TradeMode.TracedOrder(null, draft, OrderLinkedType.Main);
        }

        /// <summary>The chart's order editor (the traced-order dialog's) takes a limit order and gives back its type, quantity and price.</summary>
        [Fact]
        public void Order_editor_takes_a_limit_order_and_gives_back_its_type_quantity_and_price()
        {
            using (var editor = new OrderControl())
            {
                editor.CreateControl(); // as in its dialog, shown before the order is set
                var order = NewOrder(OrderType.Limit);
                var price = order.OrderDraft.Price;
                editor.Set(order);

                var edited = editor.Get();
                Assert.Equal((OrderType.Limit, 5, price), (edited.OrderDraft.Type, edited.OrderDraft.Quantity, edited.OrderDraft.Price));
            }
        }

        /// <summary>The chart's order editor, given a trailing stop, an iceberg order and a trailing stop limit, gives each back with
        /// its own trailing distance and display size.</summary>
        [Fact]
        public void Order_editor_gives_back_a_trailing_stops_distance_and_an_icebergs_display_size()
        {
            using (var editor = new OrderControl())
            {
                editor.CreateControl();
                editor.Set(NewOrder(OrderType.TrailingStop, d => d.TrailingStopData = new BRIRETO.Api.Orders.ExtendedData.TrailingStopData(d.Price.Value, 1.5)));
                Assert.Equal(1.5, editor.Get().OrderDraft.TrailingStopData.Delta, 6);

                editor.Set(NewOrder(OrderType.Iceberg, d => d.IcebergData = new BRIRETO.Api.Orders.ExtendedData.IcebergData(2)));
                Assert.Equal(2, editor.Get().OrderDraft.IcebergData.ShowVolume);

                // a trailing stop limit, with its limit price 1 below the stop
                editor.Set(NewOrder(OrderType.TrailingStopLimit, d =>
                {
                    d.Price2 = d.Price - 1;
                    d.TrailingStopData = new BRIRETO.Api.Orders.ExtendedData.TrailingStopData(d.Price.Value, 1.5);
                }));
                Assert.Equal(1.5, editor.Get().OrderDraft.TrailingStopData?.Delta ?? 0, 6);
            }
        }

        [Fact]
        public void Back_test_from_the_charts_strategy_menu_shows_the_strategys_trades_in_the_results_panel()
        {
            var chart = OpenChart(new Timeframe(BarUnit.Minutes, 1));
            BackTestTests.Register();
            // the strategy put on the chart as the Strategies dialog's OK applies it
            var config = chart.StrategyHost.Config.Clone();
            config.Strategies.Add(new BackTestTests.Crossover());
            chart.StrategyHost.ApplySettings(config);
            var item = (ToolStripMenuItem)typeof(ChartPanel).GetField("backTestToolStripMenuItem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart);
            _trader.Pump(() => item.Enabled);
            item.PerformClick();

            var panel = ViewManager.Manager.GetPanels<BackTestPanel>().Single();
            _trader.Pump(() => Field(panel, "_runner") != null);
            var trades = ((QuickBackTestRunner)Field(panel, "_runner")).Statistics.Trades;
            Assert.NotEmpty(trades);
            Assert.Equal(trades.Count, ((StrategyTradeExtListView)Field(panel, "lvTrades")).List.Count);
            // market orders fill at a bar's open
            var opens = Bars(chart).Select(b => b.Open).ToList();
            Assert.All(trades, t => Assert.Contains(t.EntryPrice, opens));
        }

        private static object Field(object o, string name) => o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        private static HistoryTimeSeries MasterOver(ChartProfile profile, params double[] closes)
        {
            var contract = new Mock<IContract>();
            contract.SetupGet(c => c.Symbol).Returns("TEST");
            contract.SetupGet(c => c.TickSize).Returns(0.25);
            var timeframe = new Timeframe(BarUnit.Minutes, 1);
            var info = new ContractInfo(contract.Object);
            var bars = new BarList();
            var time = new DateTime(2021, 3, 1, 10, 0, 0);
            foreach (var close in closes)
            {
                bars.Add(new Bar(time, close, 10, 1) { Close = close, High = close, Low = close, CloseTimestamp = time.AddMinutes(1) });
                time = time.AddMinutes(1);
            }
            info.Add(bars, timeframe);
            profile.EnsureMasterSeries();
            var master = profile.MasterSeries;
            master.CurrentTimeframe = timeframe;
            master.ContractInfo = info;
            return master;
        }

        /// <summary>A built-in indicator as the chart's indicator menu makes it, from its registered description.</summary>
        private static T Create<T>(ChartProfile profile, HistoryTimeSeries source, int window) where T : PeriodicIndicator
        {
            var indicator = (T)StaticAccess.GetTimeSeriesContexts.Get().First(c => c.TimeSeriesType == typeof(T)).CreateInstance();
            indicator.Window = window;
            indicator.Profile = profile;
            indicator.Input = "Close:" + source.Title;
            return indicator;
        }

        private static double[] Values(TimeSeriesBase series) =>
            Enumerable.Range(0, series.MainSeries.Count).Select(i => Math.Round(series.MainSeries[i, SeriesOrder.Direct], 6)).ToArray();

        [Fact]
        public void Moving_average_and_RSI_added_to_a_chart_calculate_over_its_closes()
        {
            var profile = new ChartProfile();
            var master = MasterOver(profile, 10, 11, 12, 11, 13);
            var chart = new ChartControl { State = new ChartLoadState(master.CurrentTimeframe) };
            chart.CreateControl();
            chart.CurrentProfile = profile;
            var sma = Create<MovingAverage>(profile, master, 3);
            var rsi = Create<RelativeStrengthIndex>(profile, master, 3);
            profile.Areas[0].Add(sma);
            profile.Areas.CreateNew(AreaScale.Percent).Add(rsi);
            _trader.Pump(() => sma.MainSeries.Count == 5 && rsi.MainSeries.Count == 5);

            // the first bars average what there is; RSI smooths gains and losses with k = 2 / (3 + 1)
            Assert.Equal(new[] { 10, 10.5, 11, 11.333333, 12 }, Values(sma));
            Assert.Equal(new[] { 50, 100, 100, 42.857143, 82.608696 }, Values(rsi));
        }

        [Fact]
        public void Parabolic_SAR_accelerates_from_its_step_over_rising_closes()
        {
            var profile = new ChartProfile();
            var master = MasterOver(profile, 10, 11, 12, 13, 14);
            var chart = new ChartControl { State = new ChartLoadState(master.CurrentTimeframe) };
            chart.CreateControl();
            chart.CurrentProfile = profile;
            var sar = (ParabolicSAR)StaticAccess.GetTimeSeriesContexts.Get().First(c => c.TimeSeriesType == typeof(ParabolicSAR)).CreateInstance();
            sar.Profile = profile;
            sar.Input = "Close:" + master.Title;
            profile.Areas[0].Add(sar);
            _trader.Pump(() => sar.MainSeries.Count == 5);

            // the trail starts under the second bar; the acceleration factor goes 0.02, 0.04, 0.06
            Assert.Equal(new[] { 10, 10, 10.08, 10.2552 }, Values(sar).Skip(1));
        }

        /// <summary>Each built-in indicator that takes the chart's bars goes onto a chart as the indicator menu makes it from its
        /// registered description, with its default lines: Williams %R's, Stochastic's and the others'.</summary>
        [Fact]
        public void Each_built_in_indicator_is_added_to_a_chart_with_its_default_lines()
        {
            var profile = new ChartProfile();
            var master = MasterOver(profile, 10, 11, 12, 11, 13);
            var chart = new ChartControl { State = new ChartLoadState(master.CurrentTimeframe) };
            chart.CreateControl();
            chart.CurrentProfile = profile;
            var builtIn = StaticAccess.GetTimeSeriesContexts.Get().Where(c => c.IsIndicator && c.IsInternal && string.IsNullOrEmpty(c.SourceCategories)).ToList();

            foreach (var context in builtIn)
            {
                var indicator = (Indicator)context.CreateInstance();
                indicator.Profile = profile;
                indicator.Input = "Close:" + master.Title;
                (indicator.IsRecommendNewArea ? profile.Areas.CreateNew(indicator.Scale) : profile.Areas[0]).Add(indicator);
            }

            Assert.Equal(builtIn.Select(c => c.TimeSeriesType.Name).OrderBy(n => n), profile.Indicators.Select(i => i.GetType().Name).OrderBy(n => n));
            Assert.All(profile.Indicators, i => Assert.NotNull(i.MainSeries));
            // Williams %R's line is brown (drawn a little transparent)
            Assert.Equal(System.Drawing.Color.Brown.ToArgb() & 0xFFFFFF, ((System.Drawing.Color)profile.Indicators.OfType<WilliamsR>().Single().MainSeries.Style.Color).ToArgb() & 0xFFFFFF);
        }

        [Fact]
        public void Indicator_cannot_take_as_input_an_indicator_fed_by_itself()
        {
            var profile = new ChartProfile();
            var master = MasterOver(profile, 10, 11, 12);
            var first = Create<MovingAverage>(profile, master, 2);
            profile.Areas[0].Add(first);
            var second = Create<MovingAverage>(profile, master, 3);
            second.Input = first.Title;
            profile.Areas[0].Add(second);

            var error = Assert.Throws<Exception>(() => first.Input = second.Title);
            Assert.StartsWith("Recursive data feed", error.Message);
            Assert.Same(master, first.Source);
        }

        [Fact]
        public void Smoothed_sum_follows_the_last_value_updated_tick_by_tick()
        {
            var ticked = new SmoothedSummator();
            var closed = new SmoothedSummator();
            ticked.Start(0, 2);
            closed.Start(0, 2);
            foreach (var (bar, first, last) in new[] { (0, 1.0, 1.0), (1, 5.0, 3.0), (2, 7.0, 9.0) })
            {
                ticked.Add(bar, first);
                ticked.Add(bar, last);
                closed.Add(bar, last);
                Assert.Equal(closed.Sum, ticked.Sum, 6);
            }
        }

        [Fact]
        public void Detrended_price_oscillator_calculated_bar_by_bar_matches_it_calculated_at_once()
        {
            var closes = new[] { 10.0, 12, 11, 15, 14, 18, 17, 21, 20, 24 };
            double[] Dpo(params (int start, int end)[] runs)
            {
                var dpo = new DetrendedPriceOscillator { Window = 4 };
                var result = new double[closes.Length];
                foreach (var (start, end) in runs)
                    dpo.Recalculate(new RecalculateArg(new SimpleSeries(closes, 0), new SimpleSeries(result, 0), null, start, end, DataChangedMode.Insert));
                return result;
            }

            // each close less the 4-bar average 3 bars before it: at the last bar 24 - (15 + 14 + 18 + 17) / 4
            var atOnce = Dpo((0, closes.Length));
            Assert.Equal(8, atOnce[9], 6);
            // as a custom indicator's DPO and a chart's new bars take it: one bar a run
            Assert.Equal(atOnce, Dpo(Enumerable.Range(0, closes.Length).Select(i => (i, i + 1)).ToArray()));
        }

        [Fact]
        public void Template_saved_goes_to_the_settings_file_and_comes_back_with_its_indicators()
        {
            var profile = new ChartProfile { Name = "Averages" };
            var master = MasterOver(profile, 1, 2, 3);
            profile.Areas[0].Add(Create<MovingAverage>(profile, master, 7));
            ProfileStorage.Instance.Save(profile);
            var file = new StringWriter();
            UIGlobal.Storage.Save(file);

            ProfileStorage.Instance.Remove("Averages");
            UIGlobal.Storage.Load(() => new MemoryStream(System.Text.Encoding.UTF8.GetBytes(file.ToString())));

            var template = ProfileStorage.Instance.Find("Averages");
            Assert.NotNull(template);
            var average = Assert.Single(template.Indicators.OfType<MovingAverage>());
            Assert.Equal(7, average.Window);
            Assert.Null(template.MasterSeries.ContractInfo);
        }
    }
}
