using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Tests.ClientsWinForms;
using BRIRETO.WinForms.Docking;
using Xunit;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Tests.Charts
{
    // The chart's menus as its window shows them (the window's menu bar, merged from the chart's menu).
    public partial class ChartTests
    {
        private static ToolStripMenuItem Open(ToolStripItemCollection items, string text)
        {
            var item = items.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == text);
            item.ShowDropDown();
            return item;
        }

        [Fact]
        public void Drawing_tools_submenu_lists_each_tool_once_and_its_line_entry_chooses_the_line_tool()
        {
            var chart = OpenChart(new Timeframe(BarUnit.Minutes, 1));
            _trader.Pump(() => chart.FindForm()?.MainMenuStrip?.Items.Count > 0);
            var tools = Open(Open(chart.FindForm().MainMenuStrip.Items, "Insert").DropDownItems, "Drawing Tools");
            var names = tools.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToList();
            Assert.Equal(names.Distinct(), names);

            tools.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == "Line").PerformClick();
            Assert.True(((Action)typeof(ChartPanel).GetField("actLine", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart)).Checked);
        }

        [Fact]
        public void Trade_tool_bar_shows_in_trade_mode_and_its_Buy_MKT_sends_a_market_order()
        {
            var chart = OpenChart(new Timeframe(BarUnit.Minutes, 1));
            chart.TradingMode = true;
            var bar = (ToolStrip)typeof(ChartPanel).GetField("toolStripTrading", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart);
            _trader.Pump(() => bar.Visible);

            var orders = _trader.Client.Orders;
            var count = orders.Get().Count;
            bar.Items.Cast<ToolStripItem>().Single(i => i.Name == "tsbBuyMKT").PerformClick();
            _trader.Pump(() => orders.Get().Count > count);
            Assert.Equal((BRIRETO.Api.Values.Orders.OrderSide.Buy, BRIRETO.Api.Values.Orders.OrderType.Market), (orders.Get().Last().Side, orders.Get().Last().Type));
        }
    }
}
