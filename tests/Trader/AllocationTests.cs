using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Values.AllocBlock;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Trader.Dialogs;
using BRIRETO.Clients.Trader.Panels;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Dialogs.PostAllocation;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.WinForms.Dialogs.Startup;
using BRIRETO.WinForms.Docking;
using Xunit;

namespace BRIRETO.Tests.Trader
{
    /// <summary>The Trader logged on again as the stand-in's "manager" (two segregated accounts, a wash and a combination account with post-allocation permission); demo again afterwards.</summary>
    public sealed class ManagerLogOn : IDisposable
    {
        private TraderProcess _trader;

        internal void Ensure(TraderProcess trader)
        {
            if (_trader == null) LogOn(_trader = trader, "manager", "pw");
        }

        public void Dispose()
        {
            if (_trader != null && _trader.Main.BeginInvoke(new System.Action(() => { })).AsyncWaitHandle.WaitOne(10000)) LogOn(_trader, "demo", "demo");
        }

        internal static ToolStripMenuItem Item(TraderProcess trader, string top, string text) => trader.Ui(() =>
        {
            var menu = trader.Main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First(i => i.Text.Replace("&", "").StartsWith(top));
            menu.ShowDropDown();
            var item = menu.DropDownItems.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text.Replace("&", "") == text);
            menu.HideDropDown();
            return item;
        });

        /// <summary>File > Log Off (its question answered), then File > Log On... as the user.</summary>
        private static void LogOn(TraderProcess trader, string user, string password)
        {
            trader.CloseOthers(new Form[0]);
            var logOff = Item(trader, "File", "Log Off");
            trader.Main.BeginInvoke(new System.Action(logOff.PerformClick));
            var question = (Form)TraderProcess.WaitFor(() => Application.OpenForms.OfType<ExitConfirmationDialog>().FirstOrDefault(), "the log-off question");
            question.Invoke(new System.Action(() => question.DialogResult = DialogResult.Yes));
            TraderProcess.WaitFor(() => Global.Client.Connection.Aggregate.IsClosed ? "off" : null, "the log-off");

            var logOn = Item(trader, "File", "Log On...");
            trader.Main.BeginInvoke(new System.Action(logOn.PerformClick));
            var logon = (LogonDialog)TraderProcess.WaitFor(() => Application.OpenForms.OfType<LogonDialog>().FirstOrDefault(), "the Log On dialog");
            logon.Invoke(new System.Action(() =>
            {
                var boxes = logon.Controls.OfType<TextBox>().ToList();
                boxes[0].Text = user;
                boxes[1].Text = password;
                logon.AcceptButton.PerformClick();
            }));
            TraderProcess.WaitFor(() => Global.Client.Connection.Aggregate.IsConnected && Global.Client.Accounts.Get().Any(a => a.Spec.StartsWith(user.ToUpperInvariant())) ? "on" : null, "the log-on of " + user);
            trader.CloseOthers(new Form[0]);
        }
    }

    [Collection("Trader start")]
    public class AllocationTests : IClassFixture<ManagerLogOn>
    {
        private readonly TraderProcess _trader;

        public AllocationTests(TraderProcess trader, ManagerLogOn manager)
        {
            _trader = trader;
            manager.Ensure(trader);
        }

        private IContract FrontES()
        {
            IReadOnlyList<IContract> found = null;
            _trader.Ui(() =>
            {
                Global.Client.Contracts.Lookup.SymbolLookupReceived += (c, e) => found = found ?? e.Contracts;
                Global.Client.Contracts.Lookup.ByCriteria(new SymbolLookupRequestBuilder().WithBaseSymbol("ES", TextSearchMode.Exact).WithResultCount(10).Build());
                return 0;
            });
            TraderProcess.WaitFor(() => found, "the looked-up ES");
            var es = found.Where(c => !c.IsOption).OrderBy(c => c.ExpirationDate).First();
            _trader.Ui(() => { Global.Client.Subscriptions.Price.Subscribe(es.ID); return 0; });
            TraderProcess.WaitFor(() => _trader.Ui(() => es.CurrentPrice != null && es.CurrentPrice.BidPrice != 0 ? "quoted" : null), "ES's quote");
            return es;
        }

        /// <summary>A block of the two segregated accounts chosen in the Account menu: the main window takes it (its menu names it, no error),
        /// and a Buy 2 MKT on it, sent as the order tickets send, gives each member account its child order, filled.</summary>
        [Fact]
        public void A_block_chosen_in_the_Account_menu_sends_its_order_as_child_orders_of_its_accounts()
        {
            var es = FrontES();
            var members = _trader.Ui(() => Global.Client.Accounts.Get().Where(a => a.Type == AccountType.Segregated).ToList());
            // as the Allocation Blocks dialog submits it
            _trader.Ui(() =>
            {
                Global.Client.Allocation.SubmitBlocks(new[] { new AllocationBlockTemplate("Pair", AllocationRule.AssignEqually, members.Select(a => new AllocationBlockItemTemplate(a.ID, 1)).ToList()) });
                return 0;
            });
            var pair = (ToolStripMenuItem)TraderProcess.WaitFor(() => ManagerLogOn.Item(_trader, "Account", "Pair"), "the block in the Account menu");
            _trader.Ui(() => { pair.PerformClick(); return 0; });
            // read from here: a main window whose update fails answers no more
            TraderProcess.WaitFor(() => _trader.Main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Any(i => i.Text.Replace("&", "") == "Account: Pair") ? "named" : null, "the Account menu to name the block");
            Assert.Empty(_trader.Ui(() => Application.OpenForms.OfType<ErrorAlertDialog>().ToList()));

            var order = _trader.Ui(() =>
            {
                var draft = new UINewOrderDraft { Contract = es, Side = OrderSide.Buy, Type = OrderType.Market, Quantity = 2 };
                Hub.Orders.SetAccount(draft);
                return Hub.Orders.SendOrder(draft, false);
            });
            TraderProcess.WaitFor(() => _trader.Ui(() => order.CurrentState == OrderState.Filled && order.ABChildren.Count == 2 && order.ABChildren.All(c => c.IsFilled) ? "filled" : null), "the children's fills");
            Assert.Equal(members.Select(a => a.ID).OrderBy(id => id.Value), _trader.Ui(() => order.ABChildren.Select(c => c.Account.ID).OrderBy(id => id.Value).ToList()));
        }

        private static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        /// <summary>A Buy limit over the ask on the post-allocation account, larger than the size there, is part filled; its rest parked below the
        /// market, Working Orders' right-click > Allocation Instructions gives its fills' lots to the two segregated accounts (ticked, lots and
        /// price entered, Submit): the server accepts them and the accounts hold their lots.</summary>
        [Fact]
        public void A_part_filled_working_order_on_the_post_allocation_account_gets_allocation_instructions_through_the_order_list_menu()
        {
            var es = FrontES();
            var account = _trader.Ui(() => Global.Client.Accounts.Get().Single(a => a.Type == AccountType.Combination));
            var members = _trader.Ui(() => Global.Client.Accounts.Get().Where(a => a.Type == AccountType.Segregated).ToList());
            int Net(BRIRETO.Api.Accounts.IAccount a) => a.AvgPositions.TryGetValue(es, out var p) ? p.Net.Volume : 0;
            var before = _trader.Ui(() => members.Concat(new[] { account }).Select(Net).ToList());
            var panel = _trader.Ui(() =>
            {
                var p = new OpenedOrderListPanel();
                ViewManager.Manager.Activate(p);
                return p;
            });
            var order = _trader.Ui(() => Global.Client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(account.ID).WithContractID(es.ID)
                .WithSide(OrderSide.Buy).WithOrderType(OrderType.Limit).WithPrice(es.CurrentPrice.AskPrice + 4 * es.TickSize).WithQuantity(200).Build()));
            TraderProcess.WaitFor(() => _trader.Ui(() => order.ID.IsWorkingID && order.Fills.Count > 0 ? "part filled" : null), "the first fill");
            var parked = _trader.Ui(() => es.CurrentPrice.BidPrice - 20 * es.TickSize);
            _trader.Ui(() => Global.Client.Orders.ModifyOrder(new ModifyOrderDraftBuilder().FromOrder(order).WithPrice(parked).Build()));
            var item = (AbstractOrderListItem)TraderProcess.WaitFor(() => _trader.Ui(() =>
                panel.ListView.List.FirstOrDefault(i => i.ID == order.ID && i.CurrentState == OrderState.Working && Math.Abs(i.Price.Value - parked) < es.TickSize / 2)), "the parked order's row");

            // the row selected, a right click on the list opens its menu; the user picks Allocation Instructions
            var menu = _trader.Ui(() =>
            {
                panel.ListView.SelectedObject = item;
                panel.ListView.ContextMenuStrip.Show(panel.ListView, new System.Drawing.Point(20, 30));
                return panel.ListView.ContextMenuStrip;
            });
            var menuItem = _trader.Ui(() => menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Allocation Instructions"));
            TraderProcess.WaitFor(() => _trader.Ui(() => menuItem.Enabled ? "enabled" : null), "Allocation Instructions enabled");
            _trader.Main.BeginInvoke(new System.Action(() => { menu.Close(); menuItem.PerformClick(); }));
            var dialog = (AllocationInstructionsDialog)TraderProcess.WaitFor(() => _trader.Ui(() => Application.OpenForms.OfType<AllocationInstructionsDialog>()
                .FirstOrDefault(d => Field<InstructionListView>(d, "lvAllocations").List.Count(x => members.Contains(x.Account)) == 2)), "the Allocation Instructions dialog with the accounts");

            // the two accounts ticked, their lots and price entered: one fill split between them, or a fill each (a price step came before the parking)
            var lots = (List<(int Qty, double Price)>)dialog.Invoke(new Func<List<(int, double)>>(() =>
            {
                var fills = Field<FillListView>(dialog, "lvFills").List.Where(f => !(f is SummaryFill)).ToList();
                var entered = fills.Count == 1 ? new List<(int, double)> { (fills[0].Qty / 2, fills[0].Price), (fills[0].Qty - fills[0].Qty / 2, fills[0].Price) }
                    : fills.Select(f => (f.Qty, f.Price)).ToList();
                var allocations = Field<InstructionListView>(dialog, "lvAllocations");
                for (var i = 0; i < members.Count; i++)
                {
                    var instruction = allocations.List.Single(x => x.Account?.ID == members[i].ID);
                    allocations.CheckObject(instruction, true);
                    instruction.Qty = entered[i].Item1;
                    instruction.Price = entered[i].Item2;
                    allocations.List.Changed(instruction);
                }
                return entered;
            }));
            dialog.BeginInvoke(new System.Action(Field<Button>(dialog, "btCommit").PerformClick));
            var answer = (string)TraderProcess.WaitFor(() => _trader.Ui(() => Application.OpenForms.OfType<BRIRETO.WinForms.Dialogs.Messages.MessageDialog>()
                .Select(d => d.lText.Text).FirstOrDefault(t => t != "")), "the server's answer");
            _trader.CloseOthers(new Form[0]);
            Assert.StartsWith("Post-allocation accepted", answer);

            TraderProcess.WaitFor(() => _trader.Ui(() => Net(members[0]) == before[0] + lots[0].Qty && Net(members[1]) == before[1] + lots[1].Qty
                && Net(account) == before[2] ? "allocated" : null), "the accounts' lots");
            _trader.Ui(() => { Global.Client.Orders.CancelOrder(order.ID); ViewManager.Manager.ClearAll(); return 0; });
        }

        /// <summary>A Buy limit parked below the market on the post-allocation account, not filled yet: its Allocation Instructions dialog opens.</summary>
        [Fact]
        public void Allocation_instructions_open_for_a_working_order_with_no_fills_yet()
        {
            var es = FrontES();
            var account = _trader.Ui(() => Global.Client.Accounts.Get().Single(a => a.Type == AccountType.Combination));
            var order = _trader.Ui(() => Global.Client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(account.ID).WithContractID(es.ID)
                .WithSide(OrderSide.Buy).WithOrderType(OrderType.Limit).WithPrice(es.CurrentPrice.BidPrice - 20 * es.TickSize).WithQuantity(1).Build()));
            TraderProcess.WaitFor(() => _trader.Ui(() => order.ID.IsWorkingID && order.CurrentState == OrderState.Working ? "working" : null), "the working order");

            // as Working Orders' Allocation Instructions opens it; its Load reads the order's fills and allocations
            _trader.Main.BeginInvoke(new System.Action(() => AllocationInstructionsDialog.Execute(order)));
            var shown = (Form)TraderProcess.WaitFor(() => _trader.Ui(() => (Form)Application.OpenForms.OfType<ErrorAlertDialog>().FirstOrDefault()
                ?? Application.OpenForms.OfType<AllocationInstructionsDialog>().FirstOrDefault(d => d.Visible)), "the dialog or an error");
            _trader.CloseOthers(new Form[0]);
            _trader.Ui(() => { Global.Client.Orders.CancelOrder(order.ID); return 0; });
            Assert.IsType<AllocationInstructionsDialog>(shown);
        }
    }
}
