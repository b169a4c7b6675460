using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Controls.OrderTicket;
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
    }
}
