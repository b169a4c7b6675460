using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Custom.Strategy.UI;
using BRIRETO.Clients.Trader.Composition;
using BRIRETO.Clients.WinForms.Classes.Filters;
using BRIRETO.Clients.WinForms.Classes.Filters.Events;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Controls.OptionsChain;
using BRIRETO.Clients.WinForms.News.UI;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Panels.AccountSummary;
using BRIRETO.Clients.WinForms.Panels.Chat;
using BRIRETO.Clients.WinForms.Panels.Chat.Schedule;
using BRIRETO.Clients.WinForms.Panels.HeatMap;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State.Behaviors;
using BRIRETO.Clients.WinForms.Panels.HeatMap.Views;
using BRIRETO.Clients.WinForms.Panels.MarginCalculator;
using BRIRETO.Clients.WinForms.Panels.Positions;
using BRIRETO.Clients.WinForms.Panels.Turbo;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList.Columns;
using LanguageExt;
using Moq;
using Xunit;

namespace BRIRETO.Tests.ClientsWinForms
{
    /// <summary>One logged-in Trader client (Global.Client) for all the BRIRETO.Clients.WinForms screen tests.</summary>
    [CollectionDefinition("Trader")]
    public class TraderCollection : ICollectionFixture<TraderFixture> { }

    [Collection("Trader")]
    public class PanelTests : IDisposable
    {
        private static readonly Lazy<global::SimpleInjector.Container> Container = new Lazy<global::SimpleInjector.Container>(TraderCompositionRoot.Compose);
        private readonly TraderFixture _trader;

        public PanelTests(TraderFixture trader) => _trader = trader;

        /// <summary>The panels a test opened are closed (the other tests of the client count theirs).</summary>
        public void Dispose()
        {
            ViewManager.Manager.ClearAll();
        }

        private static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        private BRIRETO.Api.Orders.IOrder Send(IContract contract, OrderType type, double? price, int qty)
        {
            var builder = new OrderDraftBuilder().WithAccountID(_trader.Client.Accounts.Get().Single().ID).WithContractID(contract.ID)
                .WithSide(OrderSide.Buy).WithOrderType(type).WithQuantity(qty);
            return _trader.Client.Orders.SendOrder((price.HasValue ? builder.WithPrice(price.Value) : builder).Build());
        }

        [Theory]
        [InlineData(typeof(QuoteListPanel))]
        [InlineData(typeof(OrderListPanel))]
        [InlineData(typeof(OrderDetailsPanel))]
        [InlineData(typeof(PositionsPanel))]
        [InlineData(typeof(AvgPositionListPanel))]
        [InlineData(typeof(DetailedPositionListPanel))]
        [InlineData(typeof(AccountSummaryPanel))]
        [InlineData(typeof(OptionsChainPanel))]
        [InlineData(typeof(TickStreamPanel))]
        [InlineData(typeof(HeatMapPanel))]
        [InlineData(typeof(PriceAlertsManagerPanel))]
        [InlineData(typeof(FinancialNewsPanel))]
        [InlineData(typeof(MarginCalculatorPanel))]
        [InlineData(typeof(StrategyManagerPanel))]
        [InlineData(typeof(HistoricalQuotesDialog))]
        [InlineData(typeof(AutochartistPanel))]
        [InlineData(typeof(PerformanceAnalyzePanel))]
        [InlineData(typeof(EconomicCalendarPanel))]
        [InlineData(typeof(NewsBrowserPanel))]
        [InlineData(typeof(OvernightMarginCalculatorPanel))]
        [InlineData(typeof(ChatPanel))]
        [InlineData(typeof(NotificationPanel))]
        [InlineData(typeof(ChatSchedulePanel))]
        [InlineData(typeof(StrategyOrderListPanel), "Spread")]
        [InlineData(typeof(SingleChatPanel), "demo")]
        [InlineData(typeof(SingleNotificationPanel), "demo")]
        [InlineData(typeof(TurboOrderPanel))]
        public void Panel_opens_in_the_workspace(Type panelType, params object[] args)
        {
            // the Trader offers the performance analysis only with the chart plug-in, which sets its presentation chart
            BRIRETO.Tests.Charts.BackTestTests.Compose();
            var chart = ChartStub.CreateNewPresentationChart;
            ChartStub.CreateNewPresentationChart = chart ?? PresentationChartControl.Create;
            BasePanel panel;
            try { panel = (BasePanel)Activator.CreateInstance(panelType, args); }
            finally { ChartStub.CreateNewPresentationChart = chart; }
            // as the view manager makes a view: its presenter (chat, notifications) from the Trader's container
            new TryAttachPresenter(Container.Value.GetInstance).TryAttach(panel);
            ViewManager.Manager.Activate(panel);
            _trader.Pump(() => panel.IsHandleCreated);
            Assert.True(panel.Visible);
            Assert.NotEmpty(panel.Controls);
        }

        /// <summary>A working-orders list as the Trader's builds it: the panel's order filter joins its account and contract filters.</summary>
        private class WorkingOrderListPanel : OrderListPanel
        {
            protected override Filter<AbstractOrderListItem> GetOrderFilter() =>
                new PredicateFilter<AbstractOrderListItem>(item => item.CurrentState.IsWorking());
        }

        [Fact]
        public void Order_list_keeps_working_orders_and_drops_one_when_it_is_cancelled()
        {
            var contract = _trader.Front("CL");
            var panel = new WorkingOrderListPanel();
            ViewManager.Manager.Activate(panel);
            var limit = Send(contract, OrderType.Limit, contract.CurrentPrice.LastPrice - 5, 1);
            var market = Send(contract, OrderType.Market, null, 1);
            _trader.Pump(() => limit.CurrentState == OrderState.Working && market.CurrentState == OrderState.Filled);
            _trader.Pump(() => panel.ListView.List.Any(i => i.ID == limit.ID));
            Assert.DoesNotContain(panel.ListView.List, i => i.ID == market.ID);

            _trader.Client.Orders.CancelOrder(limit.ID);
            _trader.Pump(() => limit.CurrentState == OrderState.Cancelled);
            _trader.Pump(() => panel.ListView.List.All(i => i.ID != limit.ID));
        }

        [Fact]
        public void Filter_event_view_command_shows_the_panel_of_its_filter()
        {
            var panel = new WorkingOrderListPanel();
            var list = new BRIRETO.WinForms.ExtList.ExtList<AbstractOrderListItem>();
            using (var filterEvent = new EventOnFilter<AbstractOrderListItem>(panel, list, new BRIRETO.Filtering.FilterDescriptions.FilterDescription<AbstractOrderListItem>()))
            {
                // the user picks View on the event of a panel's filter
                filterEvent.Commands.OfType<ActivateViewCommand>().Single().MenuHandler(null, EventArgs.Empty);
                Assert.True(ViewManager.IsOnScreen(panel));
            }
        }

        [Fact]
        public void Position_view_shows_the_open_trade_equity_of_the_fills_at_the_last_price()
        {
            var contract = _trader.Front("GC");
            var account = _trader.Client.Accounts.Get().Single();
            var order = Send(contract, OrderType.Market, null, 2);
            _trader.Pump(() => order.CurrentState == OrderState.Filled && account.AvgPositions.TryGetValue(contract, out var p) && p.Net.Volume == 2);

            var position = new OrdinaryPositionWrapper(account.AvgPositions[contract]);
            var view = new AvgPositionView();
            double Value(string column) => ((Column<IPositionWrapper, double>)view[column]).Get(position);
            Assert.Equal("2", view["Net Pos"].GetString(position));
            Assert.Equal(order.Fills.Single().Price, Value("Avg Price"));
            // bought 2 at the fill price, marked at the last price, less the commissions paid on opening
            Assert.Equal((contract.CurrentPrice.LastPrice - Value("Avg Price")) * 2 * contract.ContractSize - Value("Commissions"), Value("OTE"), 6);
            Assert.True(Value("Commissions") > 0);
        }

        [Fact]
        public void Option_chain_lists_a_row_per_strike_with_its_call_and_put()
        {
            var underlying = _trader.Contract;
            var panel = new OptionsChainPanel();
            ViewManager.Manager.Activate(panel);
            panel.Underlying = Prelude.Optional(underlying);
            var list = Descendants(panel).OfType<OptionsChainListView>().Single().List;
            _trader.Pump(() => list.Count(r => r != null) == 2);

            var rows = list.Where(r => r != null).ToList();
            Assert.Equal(new[] { 5000.0, 5050.0 }, rows.Select(r => r.Strike));
            Assert.All(rows, r => Assert.True(!r.CallContract.IsPut && r.PutContract.IsPut && r.CallContract.Strike == r.PutContract.Strike));
            Assert.All(rows, r => Assert.Equal(underlying.ID, r.CallContract.ParentContract.ID));
        }

        [Theory]
        [InlineData(-2.5, "Red")]
        [InlineData(1.25, "Green")]
        public void Heat_map_colours_an_alerted_contract_by_the_direction_of_its_change(double change, string expected)
        {
            var volatility = new Mock<IContractVolatility>();
            volatility.SetupGet(v => v.Symbol).Returns("CLX");
            volatility.SetupGet(v => v.PriceChange).Returns(change);
            var state = new VolatilityState(volatility.Object);
            var colorer = new AlertedVolatilityColorer();
            colorer.SetTrendColor(VolatilityTrend.Negative, System.Drawing.Color.Red);
            colorer.SetTrendColor(VolatilityTrend.Positive, System.Drawing.Color.Green);
            var plain = colorer.GetBackColor(state);

            AlertStateBehavior.GetDefinedBehaviors().Single(b => b.Type == AlertStateBehaviorType.AnyChange).UpdateAlertedState(state);
            Assert.Equal(expected, colorer.GetBackColor(state).Name);
            colorer.IsHighlighted = false;
            Assert.Equal(plain, colorer.GetBackColor(state));
        }

        /// <summary>The Autochartist window as the Trader's menu opens it (10 hits) asks for those 10 hits once it shows.</summary>
        [Fact]
        public void Autochartist_window_keeps_the_hit_count_it_was_opened_with()
        {
            var panel = new AutochartistPanel(BRIRETO.Clients.WinForms.Web_References.AutochartistService.AutochartistRequestType.CompletedPatterns, 10);
            ViewManager.Manager.Activate(panel);
            _trader.Pump(() => panel.IsHandleCreated);
            Assert.Equal(10, panel.MaxHits);
        }
    }
}
