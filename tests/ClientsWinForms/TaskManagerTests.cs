using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Lookup.Request;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Controls.Scheduler;
using BRIRETO.Clients.WinForms.Controls.Selectors;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.Dialogs.TaskManager;
using BRIRETO.Clients.WinForms.Panels.Positions;
using BRIRETO.WinForms.Docking;
using Xunit;
using Action = BRIRETO.WinForms.ActionList.Action;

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

        private static TaskManager Open() => (TaskManager)typeof(TaskManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        private DateTime _next;

        /// <summary>A Send Order task (Buy 1 of the contract, sent without asking) added in the Task Manager, due in 3 s on a weekly schedule with today ticked
        /// (or as <paramref name="schedule"/> sets the Scheduler's controls); the order it sends (and the task's next execution time then in <see cref="_next"/>).</summary>
        private IOrder FireTask(IContract contract, OrderType type, double price, Action<Scheduler, DateTime> schedule = null)
        {
            var known = _trader.Client.Orders.Get().ToList();
            TaskManager.ShowManager(_trader.Client.Accounts.Get().Single(), contract, 0);
            using (var manager = Open())
            {
                Field<RadioButton>(manager, "rbSendOrder").Checked = true;
                Field<RadioButton>(manager, "rbBuy").Checked = true;
                Field<QuantityEditor>(manager, "edSendOrderQty").Text = "1";
                Field<OrderTypeCombo>(manager, "cbOrderType").SelectedValue = type;
                Field<PriceEditBox>(manager, "edPrice").Price = price;
                Field<RadioButton>(manager, "rbSendAutomatically").Checked = true;
                var due = DateTime.Now.AddSeconds(3);
                var today = new BitArray(7);
                today[(int)due.DayOfWeek] = true;
                if (schedule == null)
                    Field<Scheduler>(manager, "scheduler").SetSchedule(new Schedule { IsOnceRunSchedule = false, ScheduleKind = ScheduleKind.Weekly, PeriodItems = 1, ActiveWeekDays = today, StartDate = due.Date, StartTime = due });
                else schedule(Field<Scheduler>(manager, "scheduler"), due);
                Field<Button>(manager, "btAdd").PerformClick();

                IOrder sent = null;
                _trader.Pump(() => (sent = _trader.Client.Orders.Get().FirstOrDefault(o => !known.Contains(o) && o.Comments == "Scheduled Order")) != null);
                // the task off the list again (next week's run)
                var tasks = Field<TaskListView>(manager, "lvTasks");
                _next = tasks.List.Single().Schedule.GetNextFireTime();
                tasks.SelectedObject = tasks.List.Single();
                Field<Button>(manager, "btDelete").PerformClick();
                manager.Close();
                return sent;
            }
        }

        [Fact]
        public void A_market_send_order_task_fires_at_its_time_and_its_order_fills()
        {
            var contract = _trader.Front("GC");
            var order = FireTask(contract, OrderType.Market, 0);
            _trader.Pump(() => order.CurrentState == OrderState.Filled);
            Assert.Equal(OrderSide.Buy, order.Side);
            Assert.Equal(1, order.Fills.TotalQuantity);
            _trader.Client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(order.Account.ID).WithContractID(contract.ID)
                .WithSide(OrderSide.Sell).WithOrderType(OrderType.Market).WithQuantity(1).Build());
        }

        [Fact]
        public void An_every_day_task_set_in_the_Schedulers_controls_sends_its_order_and_is_next_due_a_day_later()
        {
            var contract = _trader.Front("GC");
            var due = DateTime.MinValue;
            var order = FireTask(contract, OrderType.Market, 0, (scheduler, at) =>
            {
                Field<RadioButton>(scheduler, "rbEvery").Checked = true;
                Field<ComboBox>(scheduler, "cbPeriod").SelectedIndex = (int)ScheduleKind.Daily;
                Field<DateTimePicker>(scheduler, "dtpStartTime").Value = due = at;
            });
            _trader.Pump(() => order.CurrentState == OrderState.Filled);
            Assert.Equal(due.AddDays(1), _next);
            _trader.Client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(order.Account.ID).WithContractID(contract.ID)
                .WithSide(OrderSide.Sell).WithOrderType(OrderType.Market).WithQuantity(1).Build());
        }

        [Fact]
        public void A_limit_send_order_task_below_the_market_fires_and_leaves_a_working_limit_order()
        {
            var contract = _trader.Front("GC");
            var price = contract.CurrentPrice.BidPrice - 20 * contract.TickSize;
            var order = FireTask(contract, OrderType.Limit, price);
            _trader.Pump(() => order.CurrentState == OrderState.Working);
            Assert.Equal(OrderType.Limit, order.Type);
            Assert.Equal(price, order.Price.Value, 6);
            _trader.Client.Orders.CancelOrder(order.ID);
        }

        [Fact]
        public void Pos_Task_from_a_positions_row_opens_the_Task_Manager_with_its_account_contract_and_quantity()
        {
            var contract = _trader.Front("GC");
            var account = _trader.Client.Accounts.Get().Single();
            var buy = _trader.Client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(account.ID).WithContractID(contract.ID)
                .WithSide(OrderSide.Buy).WithOrderType(OrderType.Market).WithQuantity(1).Build());
            var positions = new PositionsPanel();
            ViewManager.Manager.Activate(positions);
            _trader.Pump(() => buy.CurrentState == OrderState.Filled && positions.ListView.List.Any(p => p.Contract.ID == contract.ID));

            positions.ListView.SelectedObject = positions.ListView.List.First(p => p.Contract.ID == contract.ID);
            Field<Action>(positions, "actPosTask").Execute();
            using (var manager = Open())
            {
                _trader.Pump(() => manager.Visible);
                Assert.Equal(account, Field<AccountCombo>(manager, "cbAccount").SelectedValue);
                Assert.Equal(contract, Field<ContractLookup>(manager, "cbMarket").SelectedValue);
                Assert.Equal(1, Field<NumericUpDown>(manager, "edTakePosQty").Value);
                manager.Close();
            }
            ViewManager.Manager.ClearAll();
            _trader.Client.Orders.SendOrder(new OrderDraftBuilder().WithAccountID(account.ID).WithContractID(contract.ID)
                .WithSide(OrderSide.Sell).WithOrderType(OrderType.Market).WithQuantity(1).Build());
        }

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

        /// <summary>Schedules that start in a later month: the first run is on or after the start, and for one every two weeks in the start's week
        /// or two weeks on, never in the week between.</summary>
        [Fact]
        public void A_monthly_or_fortnightly_schedule_starting_later_is_first_due_on_or_after_its_start_in_its_own_weeks()
        {
            var month = DateTime.Today.AddDays(1 - DateTime.Today.Day).AddMonths(2);
            // the first Monday of every month, from the 20th
            var start = month.AddDays(19).AddHours(10);
            var firstMonday = month.AddMonths(1);
            while (firstMonday.DayOfWeek != DayOfWeek.Monday) firstMonday = firstMonday.AddDays(1);
            var monthly = new Schedule { IsOnceRunSchedule = false, ScheduleKind = ScheduleKind.Monthly, IsConcreteMonthDaySchedule = false, MonthConcreteWeekNumber = 1, MonthConcreteWeekDay = DayOfWeek.Monday, StartDate = start.Date, StartTime = start };
            Assert.Equal(firstMonday.AddHours(10), monthly.GetNextFireTime());

            // every two weeks on the week's first day, from the third day of a week
            var weekBegin = month;
            while (weekBegin.DayOfWeek != System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek) weekBegin = weekBegin.AddDays(1);
            var days = new BitArray(7);
            days[(int)weekBegin.DayOfWeek] = true;
            var fortnightly = new Schedule { IsOnceRunSchedule = false, ScheduleKind = ScheduleKind.Weekly, PeriodItems = 2, ActiveWeekDays = days, StartDate = weekBegin.AddDays(2), StartTime = start };
            Assert.Equal(weekBegin.AddDays(14).AddHours(10), fortnightly.GetNextFireTime());
        }

        [Fact]
        public void The_market_boxs_search_button_opens_Symbol_Lookup_with_the_typed_text()
        {
            TaskManager.ShowManager(_trader.Client.Accounts.Get().Single(), null, 0);
            using (var manager = Open())
            {
                var market = Field<ContractLookup>(manager, "cbMarket");
                market.Text = "GC";
                string shown = null;
                var timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    var form = Application.OpenForms.OfType<SymbolLookupForm>().FirstOrDefault();
                    if (form == null) return;
                    timer.Stop();
                    shown = Field<SymbolLookupControl>(form, "edSearchText").Text;
                    form.Close();
                };
                timer.Start();
                Field<Button>(market, "btSearch").PerformClick();
                timer.Dispose();
                Assert.Equal("GC", shown);
                manager.Close();
            }
        }
    }
}
