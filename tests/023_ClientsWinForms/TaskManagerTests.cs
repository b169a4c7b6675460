using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs.TaskManager;
using Xunit;

namespace BRIRETO.Tests.ClientsWinForms
{
    /// <summary>The Task Manager (Tools > Task Manager) against the stand-in server.</summary>
    [Collection("Trader")]
    public class TaskManagerTests
    {
        private readonly TraderFixture _trader;

        public TaskManagerTests(TraderFixture trader) => _trader = trader;

        private static T Field<T>(object o, string name) =>
            (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        [Fact]
        public void Choosing_a_market_fills_the_order_types_with_Market_chosen_and_its_flags_and_a_task_can_be_added()
        {
            IReadOnlyList<IContract> found = null;
            _trader.Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = found ?? (e.Contracts.Any(f => f.BaseSymbol == "GC") ? e.Contracts : null);
            _trader.Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("GC", TextSearchMode.Exact).WithResultCount(10).Build());
            _trader.Pump(() => found != null);

            // as Trading > Task Manager opens it: with the selected account
            TaskManager.ShowManager(_trader.Client.Accounts.Get().Single(), null, 0);
            using (var manager = (TaskManager)typeof(TaskManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))
            {
                Field<ContractLookup>(manager, "cbMarket").SelectedValue = found.First();
                var types = Field<OrderTypeCombo>(manager, "cbOrderType");
                var flags = Field<OrderFlagsCombo>(manager, "cbOrderFlags");
                Assert.Equal(OrderType.Market, types.SelectedValue);
                Assert.Contains(OrderType.Limit, types.Items.Cast<OrderType>());
                Assert.Equal(new[] { OrderFlags.Day, OrderFlags.IOC, OrderFlags.FillOrKill }, flags.Items.Cast<OrderFlags>().ToArray());
                // a send-order task with a quantity can be added
                Field<RadioButton>(manager, "rbSendOrder").Checked = true;
                Field<QuantityEditor>(manager, "edSendOrderQty").Text = "2";
                Assert.True(Field<Button>(manager, "btAdd").Enabled);
                manager.Close();
            }
        }
    }
}
