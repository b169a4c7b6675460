using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Trader.Panels;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Strategy;
using BRIRETO.Clients.WinForms.Classes.Strategy.Exit;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.WinForms.Classes.Mail;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList.Columns;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using Moq;
using Xunit;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Tests.ClientsWinForms
{
    /// <summary>The Trader's trading jobs through its own panels, against the stand-in server: fills, positions, loss limit, brackets.</summary>
    [Collection("Trader")]
    public class TradingJobsTests : IDisposable
    {
        private readonly TraderFixture _trader;

        public TradingJobsTests(TraderFixture trader) => _trader = trader;

        public void Dispose() => ViewManager.Manager.ClearAll();

        private static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        private static T Named<T>(Control parent, string name) where T : Control => Descendants(parent).OfType<T>().Single(c => c.Name == name);

        private static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

        /// <summary>The second month of a base symbol (the other tests trade the front months), subscribed to prices.</summary>
        private IContract Back(string baseSymbol)
        {
            // (a panel's own lookup of one contract may answer meanwhile)
            List<IContract> found = null;
            _trader.Client.Contracts.Lookup.SymbolLookupReceived += (c, e) =>
                found = found ?? Prelude.Some(e.Contracts.Where(f => f.BaseSymbol == baseSymbol && !f.IsOption && f.Legs.Count == 0).ToList()).Filter(l => l.Count > 1).IfNoneUnsafe(() => null);
            _trader.Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol(baseSymbol, TextSearchMode.Exact).WithResultCount(10).Build());
            _trader.Pump(() => found != null);
            var contract = found.OrderBy(c => c.ExpirationDate).Skip(1).First();
            _trader.Client.Subscriptions.Price.Subscribe(contract.ID);
            _trader.Pump(() => contract.CurrentPrice != null && contract.CurrentPrice.LastPrice != 0);
            return contract;
        }

        private IOrder Send(IContract contract, OrderSide side, OrderType type, double? price, int qty)
        {
            var builder = new OrderDraftBuilder().WithAccountID(_trader.Client.Accounts.Get().Single().ID).WithContractID(contract.ID)
                .WithSide(side).WithOrderType(type).WithQuantity(qty);
            return _trader.Client.Orders.SendOrder((price.HasValue ? builder.WithPrice(price.Value) : builder).Build());
        }

        [Fact]
        public void Completed_orders_show_the_filled_quantity_of_a_filled_market_order()
        {
            var contract = Back("CL");
            var panel = new CompletedOrderListPanel();
            ViewManager.Manager.Activate(panel);
            var order = Send(contract, OrderSide.Buy, OrderType.Market, null, 3);
            _trader.Pump(() => order.CurrentState == OrderState.Filled && panel.ListView.List.Any(i => i.ID == order.ID));

            var item = panel.ListView.List.Single(i => i.ID == order.ID);
            Assert.Equal("3", panel.ListView.ColumnView["Filled Qty"].GetString(item));
            Send(contract, OrderSide.Sell, OrderType.Market, null, 3);
        }

        [Fact]
        public void Working_orders_title_counts_zero_when_the_last_order_is_cancelled()
        {
            var contract = Back("CL");
            var panel = new OpenedOrderListPanel();
            ViewManager.Manager.Activate(panel);
            _trader.Pump(() => panel.IsHandleCreated);
            foreach (var o in _trader.Client.Orders.Get().Where(o => o.CurrentState.IsWorking())) _trader.Client.Orders.CancelOrder(o.ID);
            _trader.Pump(() => panel.ListView.List.Count == 0);
            var limit = Send(contract, OrderSide.Buy, OrderType.Limit, contract.CurrentPrice.LastPrice - 5, 1);
            _trader.Pump(() => limit.CurrentState == OrderState.Working && panel.Text.EndsWith(":1"));

            _trader.Client.Orders.CancelOrder(limit.ID);
            _trader.Pump(() => limit.CurrentState == OrderState.Cancelled && panel.ListView.List.Count == 0);
            _trader.Pump(() => panel.Text.EndsWith(":0"));
        }

        [Fact]
        public void Average_position_shows_the_realized_and_open_profit_after_an_opening_and_a_closing_fill()
        {
            var contract = Back("ES");
            var account = _trader.Client.Accounts.Get().Single();
            var view = new AvgPositionView();
            var positions = new AvgPositionListPanel();
            ViewManager.Manager.Activate(positions);
            IPositionWrapper Row() => positions.ListView.List.SingleOrDefault(p => p.Contract.ID == contract.ID);
            double Value(string column) => ((Column<IPositionWrapper, double>)view[column]).Get(Row());

            // flat first (the bracket test trades this contract too)
            var flat = Row() == null || Row().Net.Volume == 0 ? null : Send(contract, Row().Net.Volume > 0 ? OrderSide.Sell : OrderSide.Buy, OrderType.Market, null, Math.Abs(Row().Net.Volume));
            _trader.Pump(() => flat == null || flat.CurrentState == OrderState.Filled && Row().Net.Volume == 0);
            var realizedBefore = Row() == null ? 0 : Value("Realized P/L");

            var open = Send(contract, OrderSide.Buy, OrderType.Market, null, 2);
            _trader.Pump(() => open.CurrentState == OrderState.Filled && Row() != null && Row().Net.Volume == 2);
            // opened: nothing more realized; the P/L is the realized with the open trade equity
            Assert.Equal(realizedBefore, Value("Realized P/L"), 6);
            Assert.NotEqual(0, Value("OTE"));
            Assert.Equal(Value("Realized P/L") + Value("OTE"), Value("P/L"), 6);

            var close = Send(contract, OrderSide.Sell, OrderType.Market, null, 1);
            _trader.Pump(() => close.CurrentState == OrderState.Filled && Row().Net.Volume == 1);
            var bought = open.Fills.Single().Price;
            var sold = close.Fills.Single().Price;
            // one of the two closed: its price difference (less its commissions) is realized
            var realized = Value("Realized P/L") - realizedBefore;
            Assert.InRange(realized, (sold - bought) * contract.ContractSize - 10, (sold - bought) * contract.ContractSize);
            Assert.Equal(Value("Realized P/L") + Value("OTE"), Value("P/L"), 6);

            // the account summary's margin-to-equity ratio has the base contract's margin to go on
            _trader.Pump(() => account.TotalBalance.InitialMargin > 0);
            Assert.DoesNotContain("NaN", new AccountSummaryView()["Percentage"].GetString(account.TotalBalance));
            Send(contract, OrderSide.Sell, OrderType.Market, null, 1);
        }

        /// <summary>Average positions: a price format chosen for a contract elsewhere (as the Positions panel's action does) redraws the average list.</summary>
        [Fact]
        public void Average_position_list_is_redrawn_when_a_price_format_is_chosen()
        {
            var positions = new AvgPositionListPanel();
            ViewManager.Manager.Activate(positions);
            _trader.Pump(() => positions.ListView.IsHandleCreated);
            Application.DoEvents(); // the list's queued events delivered
            var changed = 0;
            positions.ListView.List.ListChanged += (l, e) => changed++;
            var formats = Global.GlobalConfig.AvgCustomPriceFormat;
            var format = new ContractPriceFormat("ESZ9") { CustomFormat = 2 };
            try
            {
                formats.Add(format);
                Application.DoEvents(); // window messages only: no position news from the client meanwhile
                Assert.NotEqual(0, changed);
            }
            finally
            {
                formats.Items.Remove(format);
            }
        }

        [Fact]
        public void Breached_loss_limit_rule_with_exit_liquidates_the_open_position()
        {
            var contract = Back("CL");
            var account = _trader.Client.Accounts.Get().Single();
            var open = Send(contract, OrderSide.Buy, OrderType.Market, null, 2);
            _trader.Pump(() => open.CurrentState == OrderState.Filled && account.AvgPositions.TryGetValue(contract, out var p) && p.Net.Volume >= 2);

            var manager = DailyLossManager.Instance;
            manager.Initialize(_trader.Client, new DailyLossConfigList(), new MailSettings());
            var config = manager.GetOrCreateDailyLossConfig(account);
            using (var dialog = new DailyLossLimitSetupDialog(config, c => { }))
            {
                dialog.Show();
                var add = Named<Button>(dialog, "btAdd");
                Named<CheckBox>(dialog, "chbMonitoringEnabled").Checked = true;
                var field = Named<ComboBox>(dialog, "cbField");
                field.SelectedIndex = field.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf("Open P/L");
                var operation = Named<ComboBox>(dialog, "cbOperand");
                operation.SelectedIndex = operation.Items.IndexOf("<");
                // a limit the account's open P/L is already below: the next balance change breaches it
                Named<NumericUpDown>(dialog, "edValue").Value = (decimal)Math.Ceiling(account.TotalBalance.OpenPnL) + 1000;
                Named<ComboBox>(dialog, "cbActions").SelectedItem = DailyLossAction.Exit;
                Assert.True(add.Enabled);
                add.PerformClick();
                Named<Button>(dialog, "btApply").PerformClick();
                dialog.Close();
            }

            try
            {
                _trader.Pump(() => account.AvgPositions.Values.All(p => p.Net.Volume == 0));
                Assert.Contains(_trader.Client.Orders.Get(), o => o.Contract.ID == contract.ID && o.Side == OrderSide.Sell && o.Quantity >= 2 && o.CurrentState == OrderState.Filled);
            }
            finally
            {
                config.IsMonitoring = false;
            }
        }

        [Fact]
        public void Exit_whose_order_cannot_be_made_can_be_tried_again()
        {
            // a position in a contract the client does not know (one that has expired): its exit order fails validation
            var contract = new Mock<IContract>();
            contract.SetupGet(c => c.ID).Returns(ContractID.Create(999999));
            var position = new Mock<IPositionWrapper>();
            position.SetupGet(p => p.Account).Returns(new BRIRETO.Clients.WinForms.Classes.AccountOrBlocks.AccountOrBlock(_trader.Client.Accounts.Get().Single()));
            position.SetupGet(p => p.Contract).Returns(contract.Object);
            position.SetupGet(p => p.PositionContract).Returns(contract.Object);
            position.SetupGet(p => p.Net).Returns(new BRIRETO.Api.Positions.VolPrice(2, 0, DateTime.MinValue));
            List<MessageDialog> Alerts() => Application.OpenForms.OfType<MessageDialog>().Where(d => d.Visible).ToList();
            var exits = Hub.ExitStrategies;
            var labeling = BRIRETO.WinForms.Classes.UIGlobal.Labeling;
            BRIRETO.WinForms.Classes.UIGlobal.Labeling = labeling ?? new BRIRETO.WinForms.LabelingConfig(); // as the Trader's start sets it: the title of its alerts
            try
            {
                // the user presses Exit, is told the order could not be made, and presses Exit again: told again
                for (var attempt = 0; attempt < 2; attempt++)
                {
                    new BasicExitStrategyEx(true).Execute(new StrategyContext(), position.Object);
                    _trader.Pump(() => Alerts().Any());
                    Assert.Single(Alerts());
                    Alerts().ForEach(d => d.Close());
                    Assert.False(exits.ExitStrategyRegistered(position.Object));
                }
            }
            finally
            {
                exits.UnregisterExitStrategy(position.Object);
                Alerts().ForEach(d => d.Close());
                BRIRETO.WinForms.Classes.UIGlobal.Labeling = labeling;
            }
        }

        [Fact]
        public void Calendar_spread_order_fills_leg_by_leg_into_the_legs_positions()
        {
            // the stand-in's CL calendar spread (contracts.txt): buys the second month, sells the front month
            var back = Back("CL");
            var front = _trader.Client.Contracts.Get().Single(c => c.BaseSymbol == "CL" && c.ExpirationDate < back.ExpirationDate);
            _trader.Client.Subscriptions.Price.Subscribe(front.ID);
            IReadOnlyList<IContract> found = null;
            _trader.Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = found ?? (e.Contracts.Any(f => f.BaseSymbol == "CLS") ? e.Contracts : null);
            _trader.Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("CLS", TextSearchMode.Exact).WithResultCount(10).Build());
            _trader.Pump(() => found != null);
            var spread = found.Single();
            _trader.Client.Subscriptions.Price.Subscribe(spread.ID);
            _trader.Pump(() => spread.CurrentPrice != null && spread.CurrentPrice.AskPrice != 0);
            var account = _trader.Client.Accounts.Get().Single();
            int Net(IContract c) => account.AvgPositions.TryGetValue(c, out var p) ? p.Net.Volume : 0;
            var before = new[] { Net(back), Net(front) };

            var order = Send(spread, OrderSide.Buy, OrderType.Market, null, 2);
            _trader.Pump(() => order.CurrentState == OrderState.Filled && Net(back) == before[0] + 2 && Net(front) == before[1] - 2);
            var legs = new[] { back, front }.Select(l => order.Fills.Single(f => f.Contract.ID == l.ID)).ToList();
            Assert.Equal(new[] { "CompoundLegBuy", "CompoundLegSell" }, legs.Select(f => f.Type.ToString()));
            Assert.All(legs, f => Assert.Equal(2, f.Quantity));
            // the legs' prices make up the spread's: bought at its ask
            Assert.InRange(legs[0].Price - legs[1].Price, spread.CurrentPrice.BidPrice - 0.1, spread.CurrentPrice.AskPrice + 0.1);
            Send(spread, OrderSide.Sell, OrderType.Market, null, 2);
        }

        [Fact]
        public void Bracket_strategy_attached_on_the_dom_places_its_exit_orders_after_the_fill()
        {
            var contract = Back("ES");
            var form = DOMPanel.CreatePopup(new DomOptions
            {
                StartupContract = contract.Symbol,
                StartupAccount = _trader.Client.Accounts.Get().Single().Spec,
                CurrentQuantity = 3,
            }, false, false);
            var dom = Descendants(form).OfType<DOMPanel>().Single();
            var strategy = Field<Action>(dom, "actStrategy");
            _trader.Pump(() => dom.Contract != null && dom.DOMList.LastPrice != 0 && strategy.Enabled);

            // the strategy button's drop-down: the GL strategy, then the button turns it on
            var gl = strategy.Cases.Cast<object>().Single(c => c?.ToString() == "GL");
            typeof(Action).GetMethod("OnCaseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(strategy, new[] { null, gl });
            strategy.Execute();
            Assert.True(strategy.Checked);
            var before = _trader.Client.Orders.Get().Select(o => o.ID).ToList();
            Field<Action>(dom, "actBuyMKT").Execute();

            IOrder[] New() => _trader.Client.Orders.Get().Where(o => o.Contract.ID == contract.ID && !before.Contains(o.ID)).ToArray();
            // the exits go out on the entry's fill report, which may come before its Filled state
            _trader.Pump(() => New().Length == 4 && New().Single(o => o.Side == OrderSide.Buy).CurrentState == OrderState.Filled);
            var entry = New().Single(o => o.Side == OrderSide.Buy);
            var fill = entry.Fills.Single().Price;
            var exits = New().Where(o => o.Side == OrderSide.Sell).ToList();
            var tick = contract.TickSize;
            // a target 4 ticks above the fill for two thirds, and stops 6 ticks below
            Assert.Contains(exits, o => o.Type == OrderType.Limit && o.Quantity == 2 && Math.Abs(o.Price.Value - (fill + 4 * tick)) < tick / 2);
            Assert.Equal(2, exits.Count(o => o.Type == OrderType.Stop));
            Assert.All(exits.Where(o => o.Type == OrderType.Stop), o => Assert.True(o.Price.Value < fill));
            foreach (var o in exits.Where(o => o.CurrentState.IsWorking())) _trader.Client.Orders.CancelOrder(o.ID);
            form.Close();
        }
    }
}
