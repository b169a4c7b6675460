using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds;
using BRIRETO.WinForms.Docking;
using Xunit;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Tests.ClientsWinForms
{
    /// <summary>The User-Defined Strategy Order Entry (View > Order Tickets) against the stand-in server, which grants it.</summary>
    [Collection("Trader")]
    public class CustomCompoundTests : IDisposable
    {
        private readonly TraderFixture _trader;

        public CustomCompoundTests(TraderFixture trader) => _trader = trader;

        public void Dispose() => ViewManager.Manager.ClearAll();

        private static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        [Fact]
        public void Strategy_of_two_legs_is_sent_from_the_ticket_through_its_preview_and_filled_leg_by_leg_into_the_legs_positions()
        {
            // the ES calls of the stand-in's option series: buy the lower strike, sell the higher (the ticket's first strategy, Call Vertical)
            IReadOnlyList<IContract> found = null;
            _trader.Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = found ?? (e.Contracts.Any(f => f.IsOption) ? e.Contracts : null);
            _trader.Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("ES", TextSearchMode.Exact).WithResultCount(20).Build());
            _trader.Pump(() => found != null);
            var calls = found.Where(c => c.IsOption && !c.IsPut).OrderBy(c => c.Strike).ToList();

            var ticket = new CustomCompoundOrderPanel();
            ViewManager.Manager.Activate(ticket);
            Assert.True(ticket.IsEnabled);
            // its legs one a row: side, contract, quantity
            var legs = new[] { "contractLookup1", "contractLookup2" }.Select(n => Field<ContractLookup>(ticket, n)).ToList();
            Assert.True(legs[1].Top > legs[0].Bottom && Field<Control>(ticket, "edQty1").Left > legs[0].Right);
            legs[0].SelectedValue = calls[0];
            legs[1].SelectedValue = calls[1];
            // a limit the market reaches: the ticket's own net ask of the legs
            Field<OrderTypeCombo>(ticket, "orderTypeCombo").SelectedValue = OrderType.Limit;
            var pricer = Field<EquityOptionsPricer>(ticket, "equityOptionsPricer");
            _trader.Pump(() => pricer.Ask > 0);
            Field<PriceEditBox>(ticket, "pedLimit").Price = pricer.Ask;
            var transmit = Field<Action>(ticket, "actTransmit");
            _trader.Pump(() => transmit.Enabled);
            // the preview (confirmation on): its legs, and Submit and Edit within its client area; Submit sends
            Global.GlobalConfig.Alerts.ConfirmationCustomCompoundOrder = true;
            string[] shown = null;
            var buttonsInside = false;
            void Preview(object sender, EventArgs e)
            {
                var dialog = Application.OpenForms.OfType<CompoundOrderPreviewDialog>().FirstOrDefault(d => d.Visible);
                var legLabels = dialog == null ? null : Field<TableLayoutPanel>(dialog, "tlpLegsDescription").Controls;
                if (legLabels == null || legLabels.Count < 2) return;
                Application.Idle -= Preview;
                shown = legLabels.Cast<Control>().Select(l => l.Text).ToArray();
                buttonsInside = new Control[] { dialog.btnSubmit, dialog.btnEdit }.All(b => dialog.ClientRectangle.Contains(dialog.RectangleToClient(b.RectangleToScreen(b.ClientRectangle))));
                dialog.btnSubmit.PerformClick();
            }
            Application.Idle += Preview;
            var account = _trader.Client.Accounts.Get().Single();
            int Net(IContract c) => account.AvgPositions.TryGetValue(c, out var p) ? p.Net.Volume : 0;
            var before = calls.Take(2).Select(Net).ToList();
            var sent = _trader.Client.Orders.Get().Select(o => o.ID).ToList();
            transmit.Execute();

            _trader.Pump(() => _trader.Client.Orders.Get().Any(o => !sent.Contains(o.ID) && o.CurrentState == OrderState.Filled));
            Assert.Equal(new[] { $"+1 {calls[0]}", $"-1 {calls[1]}" }, shown);
            Assert.True(buttonsInside);
            var order = _trader.Client.Orders.Get().Single(o => !sent.Contains(o.ID));
            // the stand-in's contract of the strategy, its legs' fills and positions
            Assert.True(order.Contract.IsCustomCompound);
            Assert.Equal(new[] { calls[0].ID, calls[1].ID }, order.Contract.Legs.Select(l => l.Contract.ID));
            Assert.Equal(new[] { "CompoundLegBuy", "CompoundLegSell" }, new[] { calls[0], calls[1] }.Select(c => order.Fills.Single(f => f.Contract.ID == c.ID).Type.ToString()));
            _trader.Pump(() => Net(calls[0]) == before[0] + 1 && Net(calls[1]) == before[1] - 1);
            foreach (var (leg, side) in new[] { (calls[0], OrderSide.Sell), (calls[1], OrderSide.Buy) })
                _trader.Client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(account.ID).WithContractID(leg.ID).WithSide(side).WithOrderType(OrderType.Market).WithQuantity(1).Build());
        }

        /// <summary>A Call Vertical bought at a limit: with Lock Price unticked the ticket suggests the legs' net ask, as a simple buy takes the ask.</summary>
        [Fact]
        public void Strategy_bought_at_a_limit_suggests_its_net_ask()
        {
            IReadOnlyList<IContract> found = null;
            _trader.Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = found ?? (e.Contracts.Any(f => f.IsOption) ? e.Contracts : null);
            _trader.Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("ES", TextSearchMode.Exact).WithResultCount(20).Build());
            _trader.Pump(() => found != null);
            var calls = found.Where(c => c.IsOption && !c.IsPut).OrderBy(c => c.Strike).ToList();

            var ticket = new CustomCompoundOrderPanel();
            ViewManager.Manager.Activate(ticket);
            Field<ContractLookup>(ticket, "contractLookup1").SelectedValue = calls[0];
            Field<ContractLookup>(ticket, "contractLookup2").SelectedValue = calls[1];
            Field<OrderTypeCombo>(ticket, "orderTypeCombo").SelectedValue = OrderType.Limit;
            var pricer = Field<EquityOptionsPricer>(ticket, "equityOptionsPricer");
            _trader.Pump(() => pricer.Ask > pricer.Bid && pricer.Bid > 0);
            // Lock Price unticked: the ticket puts its own price for the buy
            var lockPrice = Field<CheckBox>(ticket, "cbLockPrice");
            lockPrice.Checked = true;
            lockPrice.Checked = false;
            Assert.Equal(pricer.Ask, Field<PriceEditBox>(ticket, "pedLimit").Price, 6);
        }
    }
}
