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
using BRIRETO.WinForms.Docking;
using Xunit;

namespace BRIRETO.Tests.ClientsWinForms
{
    /// <summary>The framework (029) under the Trader's screens: context menus and the layouts of the tickets.</summary>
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
    }
}
