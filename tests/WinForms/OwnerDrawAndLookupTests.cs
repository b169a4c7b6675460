using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Views.Contracts;
using BRIRETO.Tests.ClientsWinForms;
using BRIRETO.WinForms.Docking;
using Xunit;

namespace BRIRETO.Tests.WinForms
{
    /// <summary>The owner-drawn grids and the lookup box of BRIRETO.WinForms as the Trader's screens use them (under Mono).</summary>
    [Collection("Trader")]
    public class OwnerDrawAndLookupTests
    {
        private readonly TraderFixture _trader;

        public OwnerDrawAndLookupTests(TraderFixture trader) => _trader = trader;

        [Fact]
        public void Quotes_grid_paints_the_rows_of_its_contracts_with_their_bid()
        {
            IReadOnlyList<IContract> found = null;
            _trader.Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = found ?? e.Contracts;
            _trader.Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("GC", TextSearchMode.Exact).WithResultCount(10).Build());
            _trader.Pump(() => found != null);
            var panel = new QuoteListPanel();
            ViewManager.Manager.Activate(panel);
            try
            {
                // plain cells (no grid lines, no tick highlight): the grid draws them through its DrawSubItem
                var settings = (QuotesDisplayConfig)panel.DisplaySettings.Clone();
                settings.ShowHorizontalGrid = settings.ShowVerticalGrid = false;
                settings.HighlightMethod = HighlightMethod.None;
                panel.DisplaySettings = settings;
                panel.InsertContract(_trader.Contract, false);
                panel.InsertContract(found.First(), false);
                var painted = new List<(IContract contract, string bid, string shown)>();
                panel.ListView.DrawSubItem += (s, e) =>
                {
                    if (panel.ListView.Columns[e.ColumnIndex].Name == "Bid" && e.Item.Tag is ContractOrHeader row && row.Contract != null)
                        painted.Add((row.Contract, e.SubItem.Text, panel.ListView.ColumnView["Bid"].GetString(row)));
                };
                _trader.Pump(() =>
                {
                    panel.ListView.Refresh();
                    return painted.Any(p => p.contract.ID == _trader.Contract.ID && p.contract.CurrentPrice.BidPrice != 0);
                });
                var cell = painted.Last(p => p.contract.ID == _trader.Contract.ID);
                Assert.False(string.IsNullOrEmpty(cell.bid));
                Assert.Equal(cell.shown, cell.bid);
            }
            finally { ViewManager.Manager.ClearAll(); }
        }

        [Fact]
        public void Quotes_grid_with_grid_lines_paints_the_change_in_its_colour_on_the_rows_background()
        {
            var panel = new QuoteListPanel();
            ViewManager.Manager.Activate(panel);
            try
            {
                panel.InsertContract(_trader.Contract, false); // the default settings: grid lines on
                var list = panel.ListView;
                var column = list.Columns.Cast<ColumnHeader>().Single(c => c.Name == "Chg");
                ListViewItem item = null;
                _trader.Pump(() =>
                {
                    list.Refresh();
                    item = list.Items.Count > 0 ? list.Items[0] : null;
                    return item != null && item.SubItems.Count > column.Index && item.SubItems[column.Index].ForeColor != list.ForeColor;
                });
                var cell = item.SubItems[column.Index];

                using (var bitmap = new System.Drawing.Bitmap(column.Width, 20))
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    typeof(ListView).GetMethod("OnDrawSubItem", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[]
                    {
                        new DrawListViewSubItemEventArgs(graphics, new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), item, cell, 0, column.Index, column, ListViewItemStates.Default)
                    });
                    Assert.NotEqual(cell.ForeColor.ToArgb(), bitmap.GetPixel(3, 3).ToArgb()); // the text's colour is not the cell's
                }
            }
            finally { ViewManager.Manager.ClearAll(); }
        }

        [Fact]
        public void Typing_into_a_lookup_box_lists_the_matching_contracts()
        {
            var box = new SymbolLookupControl();
            var form = new Form();
            form.Controls.Add(box);
            form.Show();
            try
            {
                box.Focus();
                var picked = new List<IContract>();
                box.SelectedObjectChanged += (s, e) => { if (e.Value != null) picked.Add(e.Value); };
                box.SelectedText = "E";
                _trader.Pump(() => box.IsDroppedDown);
                box.SelectedText = "S";
                _trader.Pump(() => box.IsDroppedDown && box.ColumnView != null);
                var list = (ListView)box.GetType().BaseType.GetField("_listView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                _trader.Pump(() => list.Items.Count > 0 && list.SelectedIndices.Count == 1);
                Assert.All(Enumerable.Range(0, list.Items.Count), i => Assert.StartsWith("ES", list.Items[i].Text));

                // Enter as the application's message loop hands it on (through the box's key filter)
                var enter = Message.Create(box.Handle, 0x0100, (System.IntPtr)Keys.Return, System.IntPtr.Zero);
                Application.FilterMessage(ref enter);
                _trader.Pump(() => picked.Count > 0);
                Assert.StartsWith("ES", picked.Single().Symbol);
                Assert.False(box.IsDroppedDown);
            }
            finally { form.Close(); }
        }

        [Fact]
        public void Closing_the_form_of_a_lookup_box_while_its_list_has_the_focus_closes_the_list()
        {
            var box = new SymbolLookupControl();
            var form = new Form();
            form.Controls.Add(box);
            form.Show();
            try
            {
                box.Focus();
                box.SelectedText = "E";
                _trader.Pump(() => box.IsDroppedDown);
                var dropDown = (Form)box.GetType().BaseType.GetField("_dropDownForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                var list = (ListView)box.GetType().BaseType.GetField("_listView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                list.Focus();
                _trader.Pump(() => list.Focused);

                form.Close();

                Assert.True(dropDown.IsDisposed);
            }
            finally { form.Close(); }
        }

        [Fact]
        public void Typing_the_first_letters_of_the_top_quote_selects_it()
        {
            IReadOnlyList<IContract> found = null;
            _trader.Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = found ?? e.Contracts;
            _trader.Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("GC", TextSearchMode.Exact).WithResultCount(10).Build());
            _trader.Pump(() => found != null);
            var panel = new QuoteListPanel();
            ViewManager.Manager.Activate(panel);
            try
            {
                panel.InsertContract(_trader.Contract, false);
                panel.InsertContract(found.First(), false);
                var list = panel.ListView;
                _trader.Pump(() => list.Items.Count == 2);
                Assert.Equal(_trader.Contract.ID, ((ContractOrHeader)list.Items[0].Tag).Contract.ID);

                var onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic);
                foreach (var key in _trader.Contract.Symbol.Substring(0, 2))
                    onKeyPress.Invoke(list, new object[] { new KeyPressEventArgs(key) });

                Assert.Equal(new[] { 0 }, list.SelectedIndices.Cast<int>());
            }
            finally { ViewManager.Manager.ClearAll(); }
        }
    }
}
