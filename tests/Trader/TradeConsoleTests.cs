using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Trader.Panels.TradeConsole;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Tests.ClientsWinForms;
using BRIRETO.WinForms.Docking;
using Xunit;

namespace BRIRETO.Tests.Trader
{
    [Collection("Trader")]
    public class TradeConsoleTests : IDisposable
    {
        private readonly TraderFixture _trader;

        public TradeConsoleTests(TraderFixture trader) => _trader = trader;

        public void Dispose() => ViewManager.Manager.ClearAll();

        [Fact]
        public void Trade_console_sends_a_new_net_position_with_brackets_and_shows_the_filled_position_and_exit_levels()
        {
            // CL's second month: no other test trades it
            IReadOnlyList<IContract> found = null;
            _trader.Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = found ?? e.Contracts;
            _trader.Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("CL", TextSearchMode.Exact).WithResultCount(10).Build());
            _trader.Pump(() => found != null);
            var contract = found.OrderBy(c => c.ExpirationDate).Last();

            var panel = new TradeConsolePanel();
            ViewManager.Manager.Activate(panel);
            _trader.Pump(() => panel.IsHandleCreated);
            // the contract Add Contract... picks: its row takes the quotes
            Assert.True(panel.ListView.List.AddContract(contract));
            var row = panel.ListView.List.Single();
            string Cell(string title) => panel.ListView.ColumnView.Columns.Single(c => c.Title == title).GetString(row);
            _trader.Pump(() => contract.CurrentPrice != null && Cell("Last") != "");

            // a right click on the row's Net Pos asks the new net position; Enter sends the difference as a market order
            panel.ListView.SelectedIndices.Add(0);
            var net = panel.ListView.Items[0].SubItems[panel.ListView.GetColumnIndex("Net Pos")].Bounds;
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(panel.ListView, new object[] { new MouseEventArgs(MouseButtons.Right, 1, net.X + net.Width / 2, net.Y + net.Height / 2, 0) });
            var qty = Application.OpenForms.OfType<DOMQty>().Single();
            qty.Controls.OfType<ComboBox>().Single().Text = "2";
            typeof(Form).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(qty, new object[] { new KeyEventArgs(Keys.Enter) });

            _trader.Pump(() => _trader.Client.Orders.Get().Any(o => o.Contract.ID == contract.ID && o.Type == OrderType.Market && o.CurrentState == OrderState.Filled));
            var order = _trader.Client.Orders.Get().Single(o => o.Contract.ID == contract.ID && o.Type == OrderType.Market);
            Assert.Equal(OrderSide.Buy, order.Side);
            Assert.Equal(2, order.Quantity);
            _trader.Pump(() => Cell("Net Pos") == "2");
            // with it the brackets of the default options: a take-profit limit and a stop-loss stop 8 ticks off
            var exits = _trader.Client.Orders.Get().Where(o => o.Contract.ID == contract.ID && o.Side == OrderSide.Sell && o.Quantity == 2).ToList();
            var takeProfit = exits.Single(o => o.Type == OrderType.Limit);
            var stopLoss = exits.Single(o => o.Type == OrderType.Stop);
            Assert.Equal(16 * contract.TickSize, takeProfit.Price.Value - stopLoss.Price.Value, 6);
            // held until the fill, then working: the row shows them as its exit levels
            _trader.Pump(() => takeProfit.CurrentState == OrderState.Working && stopLoss.CurrentState == OrderState.Working && Cell("StopLoss") != "");
            Assert.Equal(takeProfit.Price.Value, double.Parse(Cell("TakeProfit")), 6);
            Assert.Equal(stopLoss.Price.Value, double.Parse(Cell("StopLoss")), 6);
        }
    }
}
