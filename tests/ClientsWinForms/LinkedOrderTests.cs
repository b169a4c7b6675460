using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies;
using BRIRETO.Clients.WinForms.Classes.Strategy;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Classes;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using Xunit;
using Action = BRIRETO.WinForms.ActionList.Action;
using StrategyValues = BRIRETO.Domain.OrderStrategies.Values;

namespace BRIRETO.Tests.ClientsWinForms
{
    /// <summary>Linked orders (OCO, OSO, the DOM's Multi Bracket strategy) as the Trader's tickets and DOM send them, at the stand-in server.</summary>
    [Collection("Trader")]
    public class LinkedOrderTests : IDisposable
    {
        private readonly TraderFixture _trader;

        public LinkedOrderTests(TraderFixture trader) => _trader = trader;

        public void Dispose() => ViewManager.Manager.ClearAll();

        private UINewOrderDraft Draft(IContract contract, OrderSide side, OrderType type, double? price) => new UINewOrderDraft
        {
            Account = Prelude.Some(_trader.Client.Accounts.Get().Single()), Contract = contract, Side = side, Type = type, Quantity = 1, Price = price
        };

        private void Reprice(IOrder order, double price) => _trader.Client.Orders.ModifyOrder(new ModifyOrderDraftBuilder().FromOrder(order).WithPrice(price).Build());

        /// <summary>The second month of a base symbol (the other tests count the front month's orders and positions), subscribed to prices.</summary>
        private IContract Back(string baseSymbol)
        {
            IContract back = null;
            _trader.Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => back = back ?? e.Contracts.Where(f => f.BaseSymbol == baseSymbol && f.IsFuture).OrderBy(f => f.ExpirationDate).Skip(1).FirstOrDefault();
            _trader.Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol(baseSymbol, TextSearchMode.Exact).WithResultCount(10).Build());
            _trader.Pump(() => back != null);
            _trader.Client.Subscriptions.Price.Subscribe(back.ID);
            _trader.Pump(() => back.CurrentPrice != null && back.CurrentPrice.BidPrice != 0);
            return back;
        }

        private int Net(IContract c) => _trader.Client.Accounts.Get().Single().AvgPositions.TryGetValue(c, out var p) ? p.Net.Volume : 0;

        [Fact]
        public void Oco_places_both_orders_linked_and_a_fill_of_one_cancels_the_other()
        {
            var contract = _trader.Front("CL");
            var (bid, ask, tick) = (contract.CurrentPrice.BidPrice, contract.CurrentPrice.AskPrice, contract.TickSize);
            // as the OCO ticket sends them: a Buy limit below the market and a Buy stop above it
            var orders = Hub.Orders.SendOCOOrders(false, new[] { Draft(contract, OrderSide.Buy, OrderType.Limit, bid - 50 * tick), Draft(contract, OrderSide.Buy, OrderType.Stop, ask + 50 * tick) }).ValueUnsafe();
            _trader.Pump(() => orders.All(o => o.CurrentState == OrderState.Working));
            Assert.Equal(orders[1].ID, orders[0].OCO?.ID);

            // the limit raised above the ask fills; the stop is cancelled
            Reprice(orders[0], ask + 20 * tick);
            _trader.Pump(() => orders[0].CurrentState == OrderState.Filled && orders[1].IsFinalState);
            Assert.Equal(OrderState.Cancelled, orders[1].CurrentState);
            _trader.Client.Orders.SendOrder(Draft(contract, OrderSide.Sell, OrderType.Market, null).ToApiUnsafe());
        }

        [Fact]
        public void Oso_holds_its_exits_until_the_market_entry_fills_and_a_fill_of_one_exit_cancels_the_other()
        {
            var contract = _trader.Front("CL");
            var (bid, tick) = (contract.CurrentPrice.BidPrice, contract.TickSize);
            var before = Net(contract);
            // the OSO ticket's Buy Bracket: a market entry, a Sell limit at the bid (marketable once it works) and a Sell stop below
            var orders = Hub.Orders.SendLinkedOrders(Draft(contract, OrderSide.Buy, OrderType.Market, null),
                Draft(contract, OrderSide.Sell, OrderType.Limit, bid - 20 * tick), Draft(contract, OrderSide.Sell, OrderType.Stop, bid - 100 * tick)).ValueUnsafe();
            _trader.Pump(() => orders.All(o => o.IsFinalState));

            Assert.Equal(new[] { OrderState.Filled, OrderState.Filled, OrderState.Cancelled }, orders.Select(o => o.CurrentState).ToArray());
            // the exits were held, linked to the entry and to each other, until it filled
            Assert.All(orders.Skip(1), o => Assert.Contains(OrderState.Held, o.States.Select(s => s.OrderState)));
            Assert.Equal(orders[0].ID, orders[1].Parent?.ID);
            Assert.Equal(orders[2].ID, orders[1].OCO?.ID);
            _trader.Pump(() => Net(contract) == before);
        }

        [Fact]
        public void Multi_bracket_on_the_dom_works_its_exits_on_the_other_side_and_one_filling_cancels_the_other()
        {
            var contract = Back("ES");
            var config = new MultiBracketConfig();
            config.Bracket1.Quantity = 1;
            config.Bracket1.Limit.Factor = 6;
            config.Bracket1.Stop.Factor = 8;
            var configs = UIGlobal.Storage.Get<MultiBracketConfigList>("MultiBrackets");
            configs["6/8"] = config;
            var form = DOMPanel.CreatePopup(new DomOptions { StartupContract = contract.Symbol, StartupAccount = _trader.Client.Accounts.Get().Single().Spec, CurrentQuantity = 1 }, false, false);
            var dom = ViewManager.Manager.GetPanels<DOMPanel>().Single();
            Action Act(string name) => (Action)typeof(DOMPanel).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dom);
            var strategy = Act("actStrategy");
            _trader.Pump(() => dom.Contract != null && dom.DOMList.LastPrice != 0 && strategy.Enabled);

            // the strategy's drop-down: the saved Multi Bracket (one bracket, target 6 ticks, stop 8 ticks), then the button turns it on
            var item = strategy.Cases.Cast<object>().Single(c => c?.ToString() == "6/8");
            typeof(Action).GetMethod("OnCaseClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(strategy, new[] { null, item });
            strategy.Execute();
            var before = _trader.Client.Orders.Get().Select(o => o.ID).ToList();
            var net = Net(contract);
            Act("actBuyMKT").Execute();

            IOrder[] New() => _trader.Client.Orders.Get().Where(o => o.Contract.ID == contract.ID && !before.Contains(o.ID)).ToArray();
            _trader.Pump(() => New().Length == 3 && New().Count(o => o.CurrentState == OrderState.Working) == 2);
            var fill = New().Single(o => o.Side == OrderSide.Buy).Fills.Single().Price;
            var target = New().Single(o => o.Type == OrderType.Limit);
            var stop = New().Single(o => o.Type == OrderType.Stop);
            Assert.Equal(new[] { OrderSide.Sell, OrderSide.Sell }, new[] { target.Side, stop.Side });
            Assert.Equal(fill + 6 * contract.TickSize, target.Price.Value, 6);
            Assert.Equal(fill - 8 * contract.TickSize, stop.Price.Value, 6);

            // the target lowered to the market fills: the stop is cancelled, the position flat again
            Reprice(target, contract.CurrentPrice.BidPrice - 20 * contract.TickSize);
            _trader.Pump(() => target.CurrentState == OrderState.Filled && stop.CurrentState == OrderState.Cancelled && Net(contract) == net);
            configs.Remove("6/8");
            form.Close();
        }

        /// <summary>The DOM's bracket of a target and a stop (a fill of one cancels the other) is commented an OCO bracket; a lone target is a plain bracket.</summary>
        [Fact]
        public void Dom_bracket_comments_a_target_and_stop_as_OCO_and_a_lone_target_as_a_plain_bracket()
        {
            var contract = _trader.Contract;
            var options = new DomOptions { BuyBracket = new BracketOption(BracketLegs.Both, 4, 4, BracketPriceType.FactorInPoints) };
            var entry = Draft(contract, OrderSide.Buy, OrderType.Market, null);
            var (limit, stop) = DomBracketOrdersManager.Instance.CreateLinkedDrafts(contract.CurrentPrice.LastPrice, entry, 0, options).ValueUnsafe();
            Assert.Equal("OCO Bracket", limit.ValueUnsafe().Comments);
            Assert.Equal("OCO Bracket", stop.ValueUnsafe().Comments);

            options.BuyBracket.Legs = BracketLegs.Limit;
            (limit, stop) = DomBracketOrdersManager.Instance.CreateLinkedDrafts(contract.CurrentPrice.LastPrice, entry, 0, options).ValueUnsafe();
            Assert.Equal("Bracket", limit.ValueUnsafe().Comments);
            Assert.True(stop.IsNone);
        }

        /// <summary>A strategy's child order: the draft a working order gives for it is sent as a new order beside it, the parent left as it was.</summary>
        [Fact]
        public void A_child_draft_of_a_working_order_is_sent_as_a_new_order_and_leaves_the_parent_as_it_was()
        {
            var contract = _trader.Front("CL");
            var (below, above) = (contract.CurrentPrice.BidPrice - 50 * contract.TickSize, contract.CurrentPrice.AskPrice + 50 * contract.TickSize);
            var parent = _trader.Client.Orders.SendOrder(Draft(contract, OrderSide.Buy, OrderType.Limit, below).ToApiUnsafe());
            _trader.Pump(() => parent.CurrentState == OrderState.Working);
            var context = new StrategyContext(parent);

            var draft = context["root"].CreateChildDraft(parent.ID.Value, side: StrategyValues.OrderSide.Sell, quantity: 1, type: StrategyValues.OrderType.Limit, price: above);
            var child = ((StrategyOrder)context.SendOrder(draft)).Order;
            _trader.Pump(() => child.CurrentState == OrderState.Working);

            Assert.NotEqual(parent.ID, child.ID);
            Assert.Equal((OrderSide.Sell, OrderType.Limit, above), (child.Side, child.Type, child.Price.Value));
            Assert.Equal((parent.Account, parent.Contract), (child.Account, child.Contract));
            Assert.Equal((OrderSide.Buy, below), (parent.Side, parent.Price.Value));
            _trader.Client.Orders.CancelOrder(parent.ID);
            _trader.Client.Orders.CancelOrder(child.ID);
            _trader.Pump(() => parent.IsFinalState && child.IsFinalState);
        }
    }
}
