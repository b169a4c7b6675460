using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Controls.OrderTicket;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.Panels.OrderTicket;
using BRIRETO.WinForms.Docking;
using Xunit;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Tests.ClientsWinForms
{
    /// <summary>The OCO, OSO and spread tickets as the Trader's menus open them, for a user of one account (the fixture's).</summary>
    [Collection("Trader")]
    public class OrderTicketJobsTests : IDisposable
    {
        private readonly TraderFixture _trader;

        public OrderTicketJobsTests(TraderFixture trader) => _trader = trader;

        public void Dispose() => ViewManager.Manager.ClearAll();

        private static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        private static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        private IOrder[] NewOrders(ICollection<OrderID> before, IContract contract) =>
            _trader.Client.Orders.Get().Where(o => o.Contract.ID == contract.ID && !before.Contains(o.ID)).ToArray();

        private void Leg(IOCOTicket ticket, int leg, OrderSide side, OrderType type, double price)
        {
            ticket.SideCombo(leg).SelectedValue = side;
            ticket.OrderTypeCombo(leg).SelectedValue = type;
            ticket.PedLimit(leg).Price = price;
        }

        [Theory]
        [InlineData(UITicketType.OCO)]
        [InlineData(UITicketType.OSO)]
        public void Oco_and_oso_tickets_show_each_label_beside_its_own_box(UITicketType type)
        {
            // Trading > OCO / OSO Order Ticket
            var entry = ViewManager.Manager.Activate<OrderEntry>();
            entry.SetActiveTicket(type);
            var legs = Descendants(entry).OfType<IOCOTicket>().Single();
            var ticket = (Control)legs;
            _trader.Pump(() => ticket.IsHandleCreated);
            // a trailing order shows its first leg's factor row too
            legs.OrderTypeCombo(1).SelectedValue = type == UITicketType.OCO ? OrderType.TrailingStopLimit : OrderType.TrailingStop;
            Assert.True(legs.GetFactor(1).Visible);

            Control Beside(Control field) => ticket.Controls.OfType<GroupBox>().SelectMany(g => g.Controls.Cast<Control>())
                .SingleOrDefault(l => l.Visible && (l is Label && !(l is LinkLabel) || l is CheckBox) && l.Parent == field.Parent
                                      && l.Right <= field.Left && Math.Abs(l.Top + l.Height / 2 - (field.Top + field.Height / 2)) <= 4);
            foreach (var group in ticket.Controls.OfType<GroupBox>())
            {
                var shown = group.Controls.Cast<Control>().Where(c => c.Visible && !(c is LinkLabel)).ToList();
                var labels = shown.Where(c => c is Label || c is CheckBox).ToList();
                var fields = shown.Except(labels).ToList();
                Assert.All(fields, f => Assert.True(Beside(f) != null, $"{f.Name} has no label beside it"));
                Assert.All(labels, l => Assert.True(fields.Any(f => Beside(f) == l), $"'{l.Text}' stands beside no box"));
            }
            Assert.Equal("Contract", Beside(legs.ContractCombo(1)).Text);
            Assert.Equal("Price", Beside(legs.PedLimit(2)).Text);
        }

        [Fact]
        public void Oco_ticket_opened_on_its_own_transmits_a_buy_limit_below_and_a_buy_stop_above_for_the_one_account()
        {
            var contract = _trader.Front("CL");
            var account = _trader.Client.Accounts.Get().Single();
            // View > Order Tickets > OCO Order Entry: the ticket alone, with no Order Entry (and its account selector) around it
            var panel = ViewManager.Manager.Activate<OCOOrderPanel>();
            _trader.Pump(() => panel.IsHandleCreated);
            IOCOTicket ticket = Descendants(panel).OfType<OCOTicket>().Single();
            double last = contract.CurrentPrice.LastPrice, tick = contract.TickSize;
            ticket.ContractCombo(1).SelectedValue = contract;
            ticket.QtyEditor.Value = 1;
            Leg(ticket, 1, OrderSide.Buy, OrderType.Limit, last - 50 * tick);
            Leg(ticket, 2, OrderSide.Buy, OrderType.Stop, last + 50 * tick);

            var transmit = Field<Action>(panel, "actTransmit");
            _trader.Pump(() => transmit.Enabled);
            var before = _trader.Client.Orders.Get().Select(o => o.ID).ToList();
            transmit.Execute();
            _trader.Pump(() => NewOrders(before, contract).Length == 2);
            var orders = NewOrders(before, contract);
            try
            {
                Assert.All(orders, o => Assert.Equal(account.ID, o.Account.ID));
                Assert.Contains(orders, o => o.Side == OrderSide.Buy && o.Type == OrderType.Limit && Math.Abs(o.Price.Value - (last - 50 * tick)) < tick / 2);
                Assert.Contains(orders, o => o.Side == OrderSide.Buy && o.Type == OrderType.Stop && Math.Abs(o.Price.Value - (last + 50 * tick)) < tick / 2);
            }
            finally
            {
                foreach (var o in orders.Where(o => o.CurrentState.IsWorking())) _trader.Client.Orders.CancelOrder(o.ID);
            }
        }

        [Fact]
        public void Oco_ticket_quantity_takes_a_typed_decimal_thousands_shorthand()
        {
            var panel = ViewManager.Manager.Activate<OCOOrderPanel>();
            _trader.Pump(() => panel.IsHandleCreated);
            var qty = Descendants(panel).OfType<OCOTicket>().Single().QtyEditor;
            qty.Text = "";
            foreach (var key in "1.5K")
                qty.Text += key;
            Assert.Equal(1500, qty.Value);
        }

        [Fact]
        public void Oso_ticket_opened_on_its_own_transmits_a_buy_bracket_whose_exits_work_after_the_fill()
        {
            var contract = _trader.Front("CL");
            // View > Order Tickets > OSO Order Entry
            var panel = ViewManager.Manager.Activate<OSOOrderPanel>();
            _trader.Pump(() => panel.IsHandleCreated);
            IOSOTicket ticket = Descendants(panel).OfType<OSOTicket>().Single();
            double last = contract.CurrentPrice.LastPrice, tick = contract.TickSize;
            ticket.ContractCombo(1).SelectedValue = contract;
            ticket.QtyEditor.Value = 1;
            Field<Action>(panel, "actBuyBracket").Execute(); // a Buy market entry, a Sell limit and a Sell stop linked as OCO
            ticket.PedLimit(2).Price = last + 50 * tick;
            ticket.PedLimit(3).Price = last - 50 * tick;

            var transmit = Field<Action>(panel, "actTransmit");
            _trader.Pump(() => transmit.Enabled);
            var before = _trader.Client.Orders.Get().Select(o => o.ID).ToList();
            transmit.Execute();
            _trader.Pump(() => NewOrders(before, contract).Count(o => o.CurrentState == OrderState.Filled || o.CurrentState.IsWorking()) == 3);
            var orders = NewOrders(before, contract);
            try
            {
                Assert.Contains(orders, o => o.Side == OrderSide.Buy && o.Type == OrderType.Market && o.CurrentState == OrderState.Filled);
                Assert.Contains(orders, o => o.Side == OrderSide.Sell && o.Type == OrderType.Limit && o.CurrentState.IsWorking() && Math.Abs(o.Price.Value - (last + 50 * tick)) < tick / 2);
                Assert.Contains(orders, o => o.Side == OrderSide.Sell && o.Type == OrderType.Stop && o.CurrentState.IsWorking() && Math.Abs(o.Price.Value - (last - 50 * tick)) < tick / 2);
            }
            finally
            {
                foreach (var o in orders.Where(o => o.CurrentState.IsWorking())) _trader.Client.Orders.CancelOrder(o.ID);
                _trader.Client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(_trader.Client.Accounts.Get().Single().ID)
                    .WithContractID(contract.ID).WithSide(OrderSide.Sell).WithOrderType(OrderType.Market).WithQuantity(1).Build());
            }
        }

        [Fact]
        public void Spread_ticket_docked_scrolls_to_its_fields_finds_the_calendar_spread_among_strategies_and_sends_it()
        {
            // View > Order Tickets > Strategy Order Entry, docked in the fixture's 800-pixel workspace
            var panel = ViewManager.Manager.Activate<CompoundOrderPanel>();
            _trader.Pump(() => panel.IsHandleCreated);
            var contractBox = Field<ContractLookup>(panel, "contractCombo");
            Rectangle Shown(Control c) => panel.RectangleToClient(c.RectangleToScreen(c.ClientRectangle));
            _trader.Pump(() => panel.VerticalScroll.Visible);
            Assert.False(panel.ClientRectangle.Contains(Shown(contractBox)));
            panel.AutoScrollPosition = new Point(0, panel.VerticalScroll.Maximum); // the scroll bar dragged down
            Assert.True(panel.ClientRectangle.Contains(Shown(contractBox)), $"{Shown(contractBox)} out of {panel.ClientRectangle}");

            // the contract box's search button opens Symbol Lookup: Strategies only, "CLS", Go, then OK on the spread
            var end = DateTime.UtcNow.AddSeconds(30);
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                _trader.Client.Threading.Advance();
                var form = Application.OpenForms.OfType<SymbolLookupForm>().FirstOrDefault();
                if (form == null) return;
                var list = Field<LookupSymbolListView>(form, "lvContracts");
                if (timer.Tag == null)
                {
                    timer.Tag = form;
                    Field<ContractKindFilter>(form, "contractKindFilters").SetSelectedContractKinds(new[] { ContractKind.FutureCompound });
                    Field<SymbolLookupControl>(form, "edSearchText").Text = "CLS";
                    Field<Button>(form, "btGo").PerformClick();
                }
                else if (list.List.Any() && list.List.All(c => c.IsCompound) || DateTime.UtcNow > end)
                {
                    list.SelectedObject = list.List.FirstOrDefault(c => c.BaseSymbol == "CLS");
                    timer.Stop();
                    Field<Button>(form, "btOk").PerformClick();
                }
            };
            timer.Start();
            Field<Button>(contractBox, "btSearch").PerformClick();
            timer.Dispose();
            var spread = contractBox.SelectedValue;
            Assert.Equal("CLS", spread?.BaseSymbol);
            var legs = spread.Legs.Select(l => l.Contract).ToList();
            Assert.Equal(2, legs.Count);

            var account = _trader.Client.Accounts.Get().Single();
            int Net(IContract c) => account.AvgPositions.TryGetValue(c, out var p) ? p.Net.Volume : 0;
            var netBefore = legs.Select(Net).ToList();
            _trader.Client.Subscriptions.Price.Subscribe(spread.ID); // its quote, to price a limit over the ask
            _trader.Pump(() => spread.CurrentPrice != null && spread.CurrentPrice.AskPrice != 0);
            Field<RadioButton>(panel, "rbBuy").PerformClick();
            Field<QuantityEditor>(panel, "qtyCombo").Value = 1;
            Field<PriceEditBox>(panel, "pedPrice").Price = spread.CurrentPrice.AskPrice + 10 * spread.TickSize;
            var transmit = Field<Action>(panel, "actTransmit");
            _trader.Pump(() => transmit.Enabled);
            var before = _trader.Client.Orders.Get().Select(o => o.ID).ToList();
            transmit.Execute();
            // bought at a limit over the ask: filled leg by leg, the second month bought and the front month sold
            _trader.Pump(() => NewOrders(before, spread).Any(o => o.CurrentState == OrderState.Filled) && Net(legs[0]) == netBefore[0] + 1 && Net(legs[1]) == netBefore[1] - 1);
            var order = NewOrders(before, spread).Single();
            Assert.Equal((OrderSide.Buy, OrderType.Limit, 1), (order.Side, order.Type, order.Quantity));
            _trader.Client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(account.ID)
                .WithContractID(spread.ID).WithSide(OrderSide.Sell).WithOrderType(OrderType.Market).WithQuantity(1).Build());
        }
    }
}
