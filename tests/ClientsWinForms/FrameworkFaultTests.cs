using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Trader.Panels;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls.OrderTicket;
using BRIRETO.Clients.WinForms.Panels.OrderTicket;
using BRIRETO.WinForms.Docking;
using Xunit;

namespace BRIRETO.Tests.ClientsWinForms
{
    /// <summary>The framework (BRIRETO.WinForms) under the Trader's screens: context menus and the layouts of the tickets.</summary>
    [Collection("Trader")]
    public class FrameworkFaultTests
    {
        private readonly TraderFixture _trader;

        public FrameworkFaultTests(TraderFixture trader) => _trader = trader;

        [Fact]
        public void Working_orders_context_menu_cancels_the_selected_order()
        {
            IReadOnlyList<IContract> found = null;
            _trader.Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = found ?? e.Contracts;
            _trader.Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("CL", TextSearchMode.Exact).WithResultCount(10).Build());
            _trader.Pump(() => found != null);
            var contract = found.OrderBy(c => c.ExpirationDate).Last();
            _trader.Client.Subscriptions.Price.Subscribe(contract.ID);
            _trader.Pump(() => contract.CurrentPrice != null && contract.CurrentPrice.LastPrice != 0);

            var panel = new OpenedOrderListPanel();
            ViewManager.Manager.Activate(panel);
            var confirm = Global.GlobalConfig.Alerts.CancelOrder;
            Global.GlobalConfig.Alerts.CancelOrder = false; // the user said not to ask again
            try
            {
                var order = _trader.Client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(_trader.Client.Accounts.Get().Single().ID)
                    .WithContractID(contract.ID).WithSide(OrderSide.Buy).WithOrderType(OrderType.Limit)
                    .WithPrice(contract.CurrentPrice.LastPrice - 20 * contract.TickSize).WithQuantity(1).Build());
                _trader.Pump(() => order.CurrentState == OrderState.Working && panel.ListView.List.Any(i => i.ID == order.ID));
                panel.ListView.SelectedObject = panel.ListView.List.Single(i => i.ID == order.ID);

                // a right click on the list opens its menu; the user picks Cancel in it
                var menu = panel.ListView.ContextMenuStrip;
                menu.Show(panel.ListView, new System.Drawing.Point(20, 30));
                var cancel = menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text.StartsWith("Cancel") && !i.Text.Contains("All"));
                _trader.Pump(() => cancel.Enabled);
                cancel.PerformClick();
                menu.Close();
                _trader.Pump(() => order.CurrentState == OrderState.Cancelled);
            }
            finally
            {
                Global.GlobalConfig.Alerts.CancelOrder = confirm;
                ViewManager.Manager.ClearAll();
            }
        }
        private static IEnumerable<Control> Descendants(Control control) =>
            control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        [Fact]
        public void Oco_ticket_shows_transmit_below_its_ticket_within_its_own_size_on_the_screen()
        {
            var entry = ViewManager.Manager.Activate<OrderEntry>();
            try
            {
                entry.SetActiveTicket(UITicketType.OCO);
                var panel = Descendants(entry).OfType<OCOOrderPanel>().Single();
                _trader.Pump(() => panel.IsHandleCreated);
                var ticket = Descendants(panel).OfType<OCOTicket>().Single();
                var transmit = Descendants(panel).OfType<Button>().Single(b => b.Text == "Transmit");
                System.Drawing.Rectangle In(Control c) => panel.RectangleToClient(c.RectangleToScreen(c.ClientRectangle));

                // as the standard ticket: the order's fields, then the buttons under them, all within the ticket's own size
                var size = new OCOOrderPanel().Size;
                Assert.True(ticket.Visible && transmit.Visible);
                Assert.True(In(transmit).Top >= In(ticket).Bottom, $"Transmit {In(transmit)} over the ticket {In(ticket)}");
                Assert.True(In(transmit).Bottom <= size.Height, $"Transmit {In(transmit)} below the ticket's {size}");
                Assert.True(size.Height < Screen.PrimaryScreen.WorkingArea.Height - 100, $"the ticket's {size} does not fit the screen");
            }
            finally { ViewManager.Manager.ClearAll(); }
        }
    }
}
