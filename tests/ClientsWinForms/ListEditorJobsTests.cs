using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Internal.Impl;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.AllocBlock;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Trader.Panels.TradeConsole;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Panels.MarginCalculator;
using BRIRETO.Tests.WinForms;
using BRIRETO.WinForms.Classes.Mail;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Dialogs;
using Moq;
using Xunit;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Tests.ClientsWinForms
{
    /// <summary>The Trader's jobs done in the in-place editors of its lists, typed as a user types them, against the stand-in server.</summary>
    [Collection("Trader")]
    public class ListEditorJobsTests : IDisposable
    {
        private readonly TraderFixture _trader;

        public ListEditorJobsTests(TraderFixture trader) => _trader = trader;

        public void Dispose() => ViewManager.Manager.ClearAll();

        private static void Mouse(Control control, string on, MouseButtons button, Point at) =>
            typeof(Control).GetMethod(on, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new MouseEventArgs(button, 1, at.X, at.Y, 0) });

        private static double Money(string text) => double.Parse(text.TrimStart('$'), NumberStyles.Any, CultureInfo.InvariantCulture);

        /// <summary>Margin Calculator: "+ Add", the contract typed into the row's Product editor and picked, Tab, the quantity typed, Tab; then Calculate.</summary>
        [Fact]
        public void Margin_calculator_totals_two_contracts_entered_through_the_editor()
        {
            var es = _trader.Front("ES");
            var cl = _trader.Front("CL");
            var panel = new OvernightMarginCalculatorPanel();
            ViewManager.Manager.Activate(panel);
            var page = Fields.Get<MarginCalculatorPage>(panel, "mcpCalculator");
            var list = Fields.Get<HypoPositionsExtListView>(page, "lvPositions");
            var total = Fields.Get<TextBox>(page, "tbTotalInit");
            _trader.Pump(() => list.IsHandleCreated);

            double Calculate()
            {
                Fields.Get<Action>(page, "actRequestCalculations").Execute();
                _trader.Pump(() => total.Text.Any(char.IsDigit));
                return Money(total.Text);
            }
            void Add(IContract contract, int qty)
            {
                Fields.Get<Action>(page, "actAddPos").Execute();
                var lookup = Assert.IsType<ContractLookup>(list.CurrentEditor);
                Assert.True(EditableListViewTests.PointerLandsOn(lookup, list.EditItem.SubItems[1]));
                Keyboard.Type(contract.Symbol);
                _trader.Pump(() => lookup.Controls.OfType<BRIRETO.Clients.WinForms.Dialogs.SymbolLookup.SymbolLookupControl>().Single().IsDroppedDown);
                Keyboard.Type("\r");
                Assert.Equal(contract, lookup.SelectedValue);
                Keyboard.Type("\t" + qty + "\t");
            }
            double Margin(IContract c, int qty) => qty * c.ContractSize * c.CurrentPrice.LastPrice * 0.05;

            Add(es, 2);
            Assert.Equal(new[] { es.Symbol + " 2" }, list.FilteredList.Select(p => p.Symbol + " " + p.Qty));
            var first = Calculate();
            Assert.InRange(first, Margin(es, 2) * 0.95, Margin(es, 2) * 1.05); // the walks may step between
            Add(cl, 1);
            Assert.InRange(Calculate() - first, Margin(cl, 1) * 0.9, Margin(cl, 1) * 1.1);
        }

        /// <summary>Trade Console: a left click on the row's Net Pos opens its editor over the cell with the net position; a new one typed with Enter is sent.</summary>
        [Fact]
        public void Trade_console_sends_the_net_position_typed_into_its_cell()
        {
            // an ES option: no other test trades it
            IContract contract = null;
            _trader.Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => contract = contract ?? e.Contracts.FirstOrDefault(f => f.IsOption);
            _trader.Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("ES", TextSearchMode.Exact).WithResultCount(20).Build());
            _trader.Pump(() => contract != null);
            _trader.Client.Subscriptions.Price.Subscribe(contract.ID);
            _trader.Pump(() => contract.CurrentPrice != null && contract.CurrentPrice.LastPrice != 0);
            var panel = new TradeConsolePanel();
            ViewManager.Manager.Activate(panel);
            _trader.Pump(() => panel.IsHandleCreated);
            Assert.True(panel.ListView.List.AddContract(contract));
            var net = panel.ListView.List.Single().Position.Net.Volume;
            var sent = _trader.Client.Orders.Get().Count;

            panel.ListView.SelectedIndices.Add(0);
            var cell = panel.ListView.Items[0].SubItems[panel.ListView.GetColumnIndex("Net Pos")];
            var middle = new Point(cell.Bounds.X + cell.Bounds.Width / 2, cell.Bounds.Y + cell.Bounds.Height / 2);
            Mouse(panel.ListView, "OnMouseMove", MouseButtons.None, middle);
            Mouse(panel.ListView, "OnMouseClick", MouseButtons.Left, middle);
            var editor = Assert.IsType<KiloNumberEditor>(panel.ListView.CurrentEditor);
            Assert.Equal(net, editor.Value);
            Assert.True(EditableListViewTests.PointerLandsOn(editor, cell));

            Keyboard.Type(net + 2 + "\r");
            _trader.Pump(() => _trader.Client.Orders.Get().Count > sent);
            var order = _trader.Client.Orders.Get().Skip(sent).First(o => o.Contract.ID == contract.ID);
            Assert.Equal((OrderType.Market, OrderSide.Buy, 2), (order.Type, order.Side, order.Quantity));
        }

        /// <summary>Allocation Blocks, as the stand-in's manager: a new block, two accounts added, the lots of each typed into its Lots editor; OK submits the block.</summary>
        [Fact]
        public void Allocation_block_of_two_accounts_takes_their_lots_through_the_editor()
        {
            var contracts = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ListEditorJobsTests).Assembly.CodeBase).LocalPath), "contracts.txt");
            var server = new TradingServer.Server(new Random().Next(20000, 60000), new[] { new KeyValuePair<string, string>("manager", "pw") }.ToList(), contracts, 1) { Log = _ => { } };
            server.Start();
            var client = GFAdminApi.CreateAdminClient();
            void Pump(Func<bool> until) => _trader.Pump(() => { client.Threading.Advance(); return until(); });
            var field = typeof(Global).GetField("_client", BindingFlags.NonPublic | BindingFlags.Static);
            var previous = field.GetValue(null);
            try
            {
                client.Connection.Aggregate.Connect(new ConnectionContextBuilder()
                    .WithHost("127.0.0.1").WithPort(server.Port).WithUserName("manager").WithPassword("pw").WithUUID("tests").Build());
                Pump(() => client.Connection.Aggregate.IsConnected);
                field.SetValue(null, client);
                Global.GlobalConfig.ShowAllocBlockExternalTradesWarning = false;
                using (var dialog = new AllocationBlocksDialog())
                {
                    dialog.Show();
                    Fields.Get<Button>(dialog, "btnNew").PerformClick();
                    Keyboard.Type("PAIR");
                    var accounts = Fields.Get<AccountListView>(dialog, "lvAccounts");
                    accounts.Focus();
                    var items = Fields.Get<AllocBlockItemsListView>(dialog, "lvItems");
                    foreach (var lots in new[] { 3, 2 })
                    {
                        accounts.SelectedIndices.Add(0);
                        Fields.Get<Button>(dialog, "btnAddItem").PerformClick();
                        var editor = items.CurrentEditor;
                        Assert.True(EditableListViewTests.PointerLandsOn(editor, items.EditItem.SubItems[1]));
                        Keyboard.Type(lots.ToString());
                        Mouse(items, "OnMouseDown", MouseButtons.Left, new Point(items.Width / 2, items.Height - 10)); // a click on the list's blank part
                        Assert.Null(items.CurrentEditor);
                    }
                    Fields.Get<Button>(dialog, "btnOK").PerformClick();
                }
                Pump(() => client.Allocation.Get().Any(b => b.Name == "PAIR"));
                Assert.Equal(new[] { 3, 2 }, client.Allocation.Get().Single(b => b.Name == "PAIR").Items.OrderBy(i => i.AccountID.Value).Select(i => i.Lots));
            }
            finally
            {
                field.SetValue(null, previous);
                client.Connection.Aggregate.Disconnect();
                server.Dispose();
            }
        }

        /// <summary>Allocation Blocks, as the stand-in's manager: the rule of a block picked, then the blocks change on the server (another
        /// block added) while the dialog is open; OK submits the picked rule.</summary>
        [Fact]
        public void Allocation_block_edit_is_kept_when_the_blocks_change_on_the_server()
        {
            var contracts = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ListEditorJobsTests).Assembly.CodeBase).LocalPath), "contracts.txt");
            var server = new TradingServer.Server(new Random().Next(20000, 60000), new[] { new KeyValuePair<string, string>("manager", "pw") }.ToList(), contracts, 1) { Log = _ => { } };
            server.Start();
            var client = GFAdminApi.CreateAdminClient();
            void Pump(Func<bool> until) => _trader.Pump(() => { client.Threading.Advance(); return until(); });
            var field = typeof(Global).GetField("_client", BindingFlags.NonPublic | BindingFlags.Static);
            var previous = field.GetValue(null);
            var warning = Global.GlobalConfig.ShowAllocBlockExternalTradesWarning;
            try
            {
                client.Connection.Aggregate.Connect(new ConnectionContextBuilder()
                    .WithHost("127.0.0.1").WithPort(server.Port).WithUserName("manager").WithPassword("pw").WithUUID("tests").Build());
                Pump(() => client.Connection.Aggregate.IsConnected);
                field.SetValue(null, client);
                Global.GlobalConfig.ShowAllocBlockExternalTradesWarning = false;
                var members = client.Accounts.Get().Where(a => a.Type == AccountType.Segregated).Select(a => new AllocationBlockItemTemplate(a.ID, 1)).ToList();
                var pair = new AllocationBlockTemplate("PAIR", AllocationRule.AssignEqually, members);
                client.Allocation.SubmitBlocks(new[] { pair });
                Pump(() => client.Allocation.Get().Any(b => b.Name == "PAIR"));
                using (var dialog = new AllocationBlocksDialog())
                {
                    dialog.Show();
                    Fields.Get<ComboBox>(dialog, "cbRule").SelectedItem = AllocationRule.AssignProRata;
                    client.Allocation.SubmitBlocks(new[] { pair, new AllocationBlockTemplate("OTHER", AllocationRule.AssignEqually, members) });
                    Pump(() => client.Allocation.Get().Count == 2);
                    var answers = 0;
                    client.Allocation.AllocationBlocksChanged += (c, e) => answers++;
                    Fields.Get<Button>(dialog, "btnOK").PerformClick();
                    Pump(() => answers > 0); // the server's answer to OK
                }
                Assert.Equal(AllocationRule.AssignProRata, client.Allocation.Get().Single(b => b.Name == "PAIR").Rule);
            }
            finally
            {
                Global.GlobalConfig.ShowAllocBlockExternalTradesWarning = warning;
                field.SetValue(null, previous);
                client.Connection.Aggregate.Disconnect();
                server.Dispose();
            }
        }

        /// <summary>Daily Loss Limit over a short main window: the setup dialog opens within the screen; two rules added are listed with their
        /// field, operation, value and action; one unchecked stays unchecked after OK and reopening.</summary>
        [Fact]
        public void Daily_loss_rules_are_listed_and_an_unchecked_one_is_kept()
        {
            var manager = DailyLossManager.Instance;
            manager.Initialize(_trader.Client, new DailyLossConfigList(), new MailSettings());
            var config = manager.GetOrCreateDailyLossConfig(_trader.Client.Accounts.Get().Single());
            DailyLossRuleListView Rules(Form dialog) => Fields.Get<DailyLossRuleListView>(dialog, "lvdailyLossRules");
            var top = int.MinValue;
            var rows = new List<string[]>();
            try
            {
                using (var owner = new Form { StartPosition = FormStartPosition.Manual, Bounds = new Rectangle(100, 100, 600, 300) })
                using (var dialog = new DailyLossLimitSetupDialog(config, c => { }))
                {
                    owner.Show();
                    dialog.Shown += (s, e) =>
                    {
                        top = dialog.Top;
                        Fields.Get<CheckBox>(dialog, "chbMonitoringEnabled").Checked = true;
                        var field = Fields.Get<CaseBox>(dialog, "cbField");
                        var operation = Fields.Get<ComboBox>(dialog, "cbOperand");
                        // limits the fixture's account is far from: the rules never fire
                        foreach (var (name, op, value, action) in new[] { ("Open P/L", "<", -1000000m, DailyLossAction.Exit), ("Daily Losses", ">", 1000000m, DailyLossAction.LiquidationOnly) })
                        {
                            field.SelectedIndex = field.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf(name);
                            operation.SelectedIndex = operation.Items.IndexOf(op);
                            Fields.Get<NumericUpDown>(dialog, "edValue").Value = value;
                            Fields.Get<CaseBox>(dialog, "cbActions").SelectedItem = action;
                            Fields.Get<Button>(dialog, "btAdd").PerformClick();
                        }
                        var list = Rules(dialog);
                        _trader.Pump(() => list.Items.Count == 2);
                        rows.AddRange(Enumerable.Range(0, 2).Select(i => list.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Take(4).Select(c => c.Text).ToArray()));
                        var second = list.Items[1].GetBounds(ItemBoundsPortion.Entire);
                        Mouse(list, "OnMouseDown", MouseButtons.Left, new Point(second.X + 8, second.Y + second.Height / 2)); // on its check box
                        dialog.DialogResult = DialogResult.OK;
                    };
                    dialog.ShowDialog(owner);
                    Assert.InRange(top, Screen.FromControl(owner).WorkingArea.Top, Screen.FromControl(owner).WorkingArea.Bottom - dialog.Height);
                }
                Assert.Equal(new[] { new[] { "Open P/L", "<", "-1000000", "Exit" }, new[] { "Daily Losses", ">", "1000000", "Liquidation Only" } }, rows);
                using (var reopened = new DailyLossLimitSetupDialog(config, c => { }))
                {
                    reopened.Show();
                    Assert.Equal(new[] { true, false }, Enumerable.Range(0, 2).Select(i => Rules(reopened).Items[i].Checked));
                }
            }
            finally
            {
                config.IsMonitoring = false;
            }
        }

        /// <summary>Daily Loss Limit: OK twice, the second time without a change, keeps the Date To picked, and the interval still ends
        /// with the last tick of that day.</summary>
        [Fact]
        public void Daily_loss_date_to_stays_the_day_picked_over_two_oks()
        {
            var manager = DailyLossManager.Instance;
            manager.Initialize(_trader.Client, new DailyLossConfigList(), new MailSettings());
            var config = manager.GetOrCreateDailyLossConfig(_trader.Client.Accounts.Get().Single());
            var day = DateTime.Today.AddYears(1);
            for (int i = 0; i < 2; i++)
                using (var dialog = new DailyLossLimitSetupDialog(config, c => { }))
                {
                    dialog.Shown += (s, e) =>
                    {
                        if (i == 0) Fields.Get<DateTimePicker>(dialog, "cbDateTo").Value = day;
                        dialog.DialogResult = DialogResult.OK;
                    };
                    dialog.ShowDialog();
                }
            Assert.Equal(day.AddDays(1).AddTicks(-1), config.DateInterval.End);
        }

        /// <summary>Daily Loss Limit: the date and time range set for one account, OK, leaves another account's ranges at their defaults
        /// (every account's config began on the same two range objects, which the dialog's OK writes into).</summary>
        [Fact]
        public void Daily_loss_range_set_for_one_account_leaves_another_accounts_range()
        {
            var manager = DailyLossManager.Instance;
            manager.Initialize(_trader.Client, new DailyLossConfigList(), new MailSettings());
            var config = manager.GetOrCreateDailyLossConfig(_trader.Client.Accounts.Get().Single());
            var other = manager.GetOrCreateDailyLossConfig(Mock.Of<IAccount>(a => a.Spec == "OTHER-1"));
            var day = DateTime.Today.AddDays(90);
            using (var dialog = new DailyLossLimitSetupDialog(config, c => { }))
            {
                dialog.Shown += (s, e) =>
                {
                    Fields.Get<CheckBox>(dialog, "chbDateInterval").Checked = true;
                    Fields.Get<DateTimePicker>(dialog, "cbDateTo").Value = day;
                    Fields.Get<DateTimePicker>(dialog, "cbTimeFrom").Value = DateTime.Today.AddHours(9);
                    dialog.DialogResult = DialogResult.OK;
                };
                dialog.ShowDialog();
            }
            Assert.Equal(day.AddDays(1).AddTicks(-1), config.DateInterval.End);
            Assert.Equal(DateTime.Today.AddYears(1), other.DateInterval.End);
            Assert.Equal(DateTime.Today, other.TimeInterval.Start);
        }

        /// <summary>Daily Loss Limit: a triggered rule, monitoring on, Apply, then Reset All and Cancel: the config keeps the rule triggered as it was applied.</summary>
        [Fact]
        public void Daily_loss_reset_after_apply_is_dropped_by_cancel()
        {
            var manager = DailyLossManager.Instance;
            manager.Initialize(_trader.Client, new DailyLossConfigList(), new MailSettings());
            var config = manager.GetOrCreateDailyLossConfig(_trader.Client.Accounts.Get().Single());
            var rules = config.Rules;
            var rule = new DailyLossRule();
            rule.StepOccurrence(); // one occurrence of one: triggered
            config.Rules = new List<DailyLossRule> { rule };
            try
            {
                using (var dialog = new DailyLossLimitSetupDialog(config, c => { }))
                {
                    dialog.Shown += (s, e) =>
                    {
                        Fields.Get<CheckBox>(dialog, "chbMonitoringEnabled").Checked = true;
                        Fields.Get<Button>(dialog, "btApply").PerformClick();
                        Fields.Get<Button>(dialog, "btResetAll").PerformClick();
                        dialog.DialogResult = DialogResult.Cancel;
                    };
                    dialog.ShowDialog();
                }
                Assert.True(config.Rules.Single().IsTriggered());
            }
            finally
            {
                config.Rules = rules;
                config.IsMonitoring = false;
            }
        }
    }
}
