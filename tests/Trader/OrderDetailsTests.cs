using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Views.Orders;
using BRIRETO.WinForms.Docking;
using Xunit;

namespace BRIRETO.Tests.Trader
{
    [Collection("Trader start")]
    public class OrderDetailsTests
    {
        private readonly TraderProcess _trader;

        public OrderDetailsTests(TraderProcess trader) => _trader = trader;

        /// <summary>View > Order Details opens the one Order Details panel, which lists the selected order's creation and fill.</summary>
        [Fact]
        public void ViewOrderDetails_ListsTheSelectedOrdersCommandsAndFill()
        {
            _trader.CloseOthers(new Form[0]);
            System.Collections.Generic.IReadOnlyList<BRIRETO.Api.Contracts.IContract> found = null;
            _trader.Ui(() =>
            {
                Global.Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = found ?? e.Contracts;
                Global.Client.Contracts.Lookup.ByCriteria(new BRIRETO.Api.Contracts.Lookup.Request.SymbolLookupRequestBuilder()
                    .WithBaseSymbol("ES", BRIRETO.Api.Values.Contracts.Lookup.TextSearchMode.Exact).WithResultCount(10).Build());
                return 0;
            });
            TraderProcess.WaitFor(() => found, "the looked-up ES");
            var order = _trader.Ui(() =>
            {
                var es = found.First(c => !c.IsOption);
                return Global.Client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(Global.Client.Accounts.Get().Single().ID).WithContractID(es.ID)
                    .WithSide(OrderSide.Buy).WithOrderType(OrderType.Market).WithQuantity(1).Build());
            });
            TraderProcess.WaitFor(() => _trader.Ui(() => order.CurrentState == OrderState.Filled ? "filled" : null), "the order's fill");

            var entries = _trader.Ui(() =>
            {
                var view = (ToolStripMenuItem)_trader.Main.MainMenuStrip.Items["viewToolStripMenuItem"];
                view.ShowDropDown();
                var details = view.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == "Order Details");
                details.ShowDropDown();
                var items = details.DropDownItems.OfType<ToolStripMenuItem>().ToList();
                items.First().PerformClick();
                view.HideDropDown();
                return items.Count;
            });
            Assert.Equal(1, entries);
            var panel = (OrderDetailsPanel)TraderProcess.WaitFor(() => _trader.Ui(() => ViewManager.Manager.GetPanels<OrderDetailsPanel>().FirstOrDefault()), "the Order Details panel");

            _trader.Ui(() => Hub.Orders.SelectedOrder.Value = order);
            TraderProcess.WaitFor(() => _trader.Ui(() => panel.ListView.List.Any(d => d.Action == DetailAction.Fill) ? "listed" : null), "the order's details");
            Assert.Contains(_trader.Ui(() => panel.ListView.List.ToList()), d => d.Action == DetailAction.Fill && d.Description.StartsWith("1@"));
            // closed as its close button does (the menu walk that follows works beside an empty workspace)
            _trader.Ui(() => typeof(BasePanel).GetMethod("Close", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(panel, new object[] { false }));
        }
    }
}
