/*
 * Runs a single-instance window for building scheduled trading tasks and keeps the task list in
 * step with a shared store. Tasks are loaded from TasksStorage into a static field and shown in
 * lvTasks. Each listed task has its timer running and its TaskFired event hooked. GetUITask copies
 * the form's controls into a Task, and SetUiTask copies a Task back into them; AddTask, DeleteTask
 * and ReplaceTask keep list membership, subscriptions and timers paired. Change handlers work out
 * which price fields show, their default values and which buttons are enabled, and closing the
 * window writes the list back to storage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.Hub;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Common;
using BRIRETO.WinForms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.WinForms.Dialogs.TaskManager
{
    public class TaskManager : DialogBase
    {
        /// <summary>
        /// Shared by every window. It stays null until InitializeTasks runs, and FormClosing reads
        /// it, so loading must happen before the window closes.
        /// </summary>
        private static TasksStorage? _storage;
        /// <summary>
        /// The one open manager window; ShowManager replaces it only once it is null or disposed.
        /// </summary>
        private static TaskManager? _instance;

        private System.ComponentModel.IContainer components;
        private BRIRETO.Clients.WinForms.Controls.ContractLookup cbMarket;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private TaskListView lvTasks;
        private System.Windows.Forms.Button btAdd;
        private System.Windows.Forms.Button btModify;
        private System.Windows.Forms.Button btDelete;
        private System.Windows.Forms.Label lbAccount;
        private BRIRETO.Clients.WinForms.Controls.Selectors.AccountCombo cbAccount;
        private System.Windows.Forms.RadioButton rbTakePos;
        private System.Windows.Forms.RadioButton rbSendOrder;
        private System.Windows.Forms.GroupBox gbTakePos;
        private System.Windows.Forms.GroupBox gbSendOrder;
        private System.Windows.Forms.RadioButton rbSell;
        private System.Windows.Forms.RadioButton rbBuy;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label lblPriceAux;
        private System.Windows.Forms.Label lblPrice;
        private System.Windows.Forms.GroupBox gbOrder;
        private System.Windows.Forms.CheckBox chbStopWhenFilled;
        private BRIRETO.Clients.WinForms.Controls.Scheduler.Scheduler scheduler;
        private System.Windows.Forms.Label label2;
        private BRIRETO.Clients.WinForms.Controls.OrderFlagsCombo cbOrderFlags;
        private BRIRETO.Clients.WinForms.Controls.OrderTypeCombo cbOrderType;
        private BRIRETO.Clients.WinForms.Controls.PriceEditBox edPrice;
        private BRIRETO.Clients.WinForms.Controls.PriceEditBox edPriceAux;
        private System.Windows.Forms.Label lblVolume;
        private BRIRETO.Clients.WinForms.Controls.QuantityEditor edVolume;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.RadioButton rbSendAutomatically;
        private System.Windows.Forms.RadioButton rbAskConfirmation;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        /// <summary>
        /// Order quantity for send-order mode. It must be above zero for Add to be enabled, and it
        /// caps the covered-stop volume.
        /// </summary>
        private BRIRETO.Clients.WinForms.Controls.QuantityEditor edSendOrderQty;
        /// <summary>
        /// Target quantity for take-position mode; the designer bounds it to -1000..1000, so
        /// assigning a value outside that range throws.
        /// </summary>
        private System.Windows.Forms.NumericUpDown edTakePosQty;
        private BRIRETO.Clients.WinForms.Controls.PriceEditBox edDelta;
        private System.Windows.Forms.Label lblDelta;

        /// <summary>
        /// Built once when the type initializes, so later changes to the current culture don't
        /// alter it.
        /// </summary>
        public static readonly string DateTimeFormat = "MMM/dd " +
                                                       System.Globalization.CultureInfo.CurrentCulture
                                                           .DateTimeFormat.LongTimePattern;

        /// <summary>
        /// Replaces the shared store with a fresh load and starts every loaded task's timer.
        /// ReloadManager calls it again, which swaps in a new store object after stopping the
        /// timers of the tasks in the store it replaces.
        /// </summary>
        public static void InitializeTasks()
        {
            if (_storage != null)
                foreach (var t in _storage.Items)
                    t.StopTimer();
            _storage = TasksStorage.Load();
            foreach (var t in _storage.Items)
                t.StartTimer();
        }

        /// <summary>
        /// A new window gets the given account, contract and quantity. An existing window is only
        /// brought to the front and the arguments are ignored. qty must lie in edTakePosQty's
        /// -1000..1000 range or the assignment throws.
        /// </summary>
        public static void ShowManager(IAccount account, IContract contract, int qty)
        {
            if (_instance == null || _instance.IsDisposed)
            {
                TaskManager manager = new TaskManager();
                // once loaded: the order-type combo, which the market's flags read, fills with its handle
                manager.Load += (sender, e) =>
                {
                    manager.cbAccount.SelectedValue = account;
                    manager.cbMarket.SelectedValue = contract;
                    manager.edTakePosQty.Value = qty;
                };
                _instance = manager;
                _instance.Show();
            }
            else _instance.BringToFront();
        }
        public static void ShowManager()
        {
            // Takes the account of the first entry in the selected multi-asset AOB. When there is
            // none (or it is an allocation block), ValueUnsafe yields null and the window opens with
            // no account, no contract and zero quantity.
            ShowManager(Prelude.Optional(Accounts.SelectedMultiAssetAob.Value).Bind(maAob => maAob.First).Bind(aob => Prelude.Optional(aob.Account)).ValueUnsafe(), null, 0);
        }

        public TaskManager()
        {
            InitializeComponent();
            // Starts with an empty list; rows appear only when ReloadManager runs on Load.
            lvTasks.List.Clear();
            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
        }

        /// <summary>
        /// Read from Global on each access rather than stored.
        /// </summary>
        ITalriTia Client => Global.Client;
        
        private void TalriTia_OnLoginCompleted(ITalriTia _, LoginCompleteEventArgs __)
        {
            // Need to reload task for new client
            ReloadManager();
        }

        private void TaskManager_Load(object sender, EventArgs e)
        {
            // The designer's Market is set before the combo holds items (they load with its
            // handle), so it is chosen again here, where the flags can follow it.
            cbOrderType.SelectedValue = OrderType.Market;
            ReloadManager();
        }

        /// <summary>
        /// Empties the list through DeleteTask so each old task is unhooked and its timer stopped,
        /// then reloads storage and lists each task through AddTask. Tasks that AddTask refuses, by
        /// CheckTask or as duplicates, are not listed, and so they are not written back when the
        /// window closes.
        /// </summary>
        private void ReloadManager()
        {
            // Need to reload task for new client
            while (lvTasks.List.Count > 0)
            {
                DeleteTask(lvTasks.List[0]);
            }
            InitializeTasks();
            foreach (var itTask in _storage.Items)
            {
                AddTask(itTask);
                if (!lvTasks.List.Contains(itTask))
                    itTask.StopTimer();
            }
            // Selecting the first row raises the selection handler, which fills the form from that
            // task.
            if (lvTasks.List.Count > 0)
                lvTasks.SelectedIndices.Add(0);
            UpdateButtons();
        }

        private void TaskManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Storage becomes a copy of the list, so rows deleted in the window are dropped from
            // the saved data. Timers are not stopped, so listed tasks keep firing after the window
            // closes.
            _storage.Items.Clear();
            _storage.Items.AddRange(new List<Task>(lvTasks.List));
            TasksStorage.Save(_storage);
            Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
        }

        private void lvTasks_OnSelectedObjectChanged(Task value)
        {
            // Clearing the selection leaves the form's values as they were.
            if (value != null)
                SetUiTask(value);
            UpdateButtons();
        }

        /// <summary>
        /// Market and order type are set before the price fields because their change handlers
        /// reset or refill prices, so writing the task's prices afterwards keeps them.
        /// IsAbsolutePos true means send-order mode, and Qty goes to that mode's quantity editor,
        /// truncated to int.
        /// </summary>
        private void SetUiTask(Task task)
        {
            scheduler.SetSchedule(task.Schedule);
            cbMarket.SelectedValue = task.Contract;
            cbOrderType.SelectedValue = task.OrderType;
            cbOrderFlags.SelectedValue = task.OrderFlag;
            edPrice.Price = task.Price;
            edPriceAux.Price = task.PriceAux;
            edVolume.Value = task.Volume;
            edDelta.Price = task.Delta;
            rbAskConfirmation.Checked = task.IsConfirm;
            rbSendAutomatically.Checked = !rbAskConfirmation.Checked;

            cbAccount.SelectedValue = task.Account;
            rbSendOrder.Checked = task.IsAbsolutePos;
            rbTakePos.Checked = !rbSendOrder.Checked;
            chbStopWhenFilled.Checked = task.StopTaskWhenFilled;
            if (task.IsAbsolutePos)
            {
                edSendOrderQty.Value = task.Qty;
            }
            else
            {
                edTakePosQty.Value = task.Qty;
            }

            // Both buttons are set so the task's side replaces the designer default of Buy.
            rbBuy.Checked = (task.OrderSide == OrderSide.Buy);
            rbSell.Checked = (task.OrderSide == OrderSide.Sell);
        }

        private void btAdd_Click(object sender, EventArgs e)
        {
            AddTask(GetUITask(new Task()));
            UpdateButtons();
        }

        /// <summary>
        /// Writes the form's values into the given task and returns that same object, so passing a
        /// listed task changes it in place.
        /// </summary>
        Task GetUITask(Task task)
        {
            task.Contract = cbMarket.SelectedValue;
            task.Account = cbAccount.SelectedValue;
            task.IsAbsolutePos = rbSendOrder.Checked;
            if (task.IsAbsolutePos)
            {
                task.Qty = edSendOrderQty.Value;
            }
            else
            {
                // NumericUpDown gives a decimal; the cast drops any fraction.
                task.Qty = (int)edTakePosQty.Value;
            }

            task.IsConfirm = rbAskConfirmation.Checked;
            task.Schedule = scheduler.GetSchedule();
            task.IsAbsolutePos = rbSendOrder.Checked;
            task.OrderType = cbOrderType.SelectedValue;
            task.Price = edPrice.Price;
            task.PriceAux = edPriceAux.Price;
            task.Volume = edVolume.Value;
            task.Delta = edDelta.Price;
            task.OrderFlag = cbOrderFlags.SelectedValue;
            task.OrderSide = rbBuy.Checked ? OrderSide.Buy : OrderSide.Sell;
            task.StopTaskWhenFilled = chbStopWhenFilled.Checked;

            return task;
        }

        /// <summary>
        /// Every listed task passes through here, so being in the list, having task_TaskCompleted
        /// attached and running a timer always go together. A rejected task leaves the list
        /// untouched.
        /// </summary>
        private void AddTask(Task task)
        {
            if (!CheckTask(task)) return;
            if (ContainsSuchTask(task))
            {
                MessageBox.Show(this, "List already contains task with this symbol and schedule");
                return;
            }
            lvTasks.List.Add(task);
            task.TaskFired += task_TaskCompleted;
            task.StartTimer();
        }

        private void DeleteTask(Task task)
        {
            lvTasks.List.Remove(task);
            task.TaskFired -= task_TaskCompleted;
            task.StopTimer();
        }
        
        /// <summary>
        /// A fired task is removed and re-added, which refreshes its row and restarts its timer.
        /// Tasks from a closed window still raise this after disposal, so the check skips the UI
        /// work.
        /// </summary>
        private void task_TaskCompleted(Task task)
        {
            if (!IsDisposed)
                ReplaceTask(task, task);
        }

        /// <summary>
        /// Two tasks count as the same when account name, schedule text and order text all match.
        /// </summary>
        bool ContainsSuchTask(Task task)
        {
            foreach (var itTask in lvTasks.List)
            {
                if (task.AccountName == itTask.AccountName &&
                    task.Schedule.ToString() == itTask.Schedule.ToString() &&
                    task.OrderString == itTask.OrderString)
                    return true;
            }
            return false;
        }

		private bool IsValidSchedule()
        {
            return scheduler.IsValid;
        }

        /// <summary>
        /// Returns silently when no row is selected or the schedule is invalid. CheckTask runs on
        /// a new task filled from the form, and GetUITask writes the form into the selected task
        /// only when that check passes.
        /// </summary>
        private void btModify_Click(object sender, EventArgs e)
        {
            if (this.lvTasks.SelectedObject == null)
                return;
            if (!IsValidSchedule())
                return;

            var task = GetUITask(new Task()); 
            if (CheckTask(task))
                ReplaceTask(this.lvTasks.SelectedObject, GetUITask(this.lvTasks.SelectedObject));
        }

        /// <summary>
        /// With no account or no contract, the task is accepted without the asset-class or schedule
        /// checks. Otherwise the account and contract must share an asset class and the schedule
        /// must be valid, and each failure shows a message.
        /// </summary>
        private bool CheckTask(Task newTask)
        {
            if (newTask.Account == null || newTask.Contract == null)
                return true;

            if (AssetClassConditions.GetAssetClass(newTask.Account) != AssetClassConditions.GetAssetClass(newTask.Contract))
            {
                MessageDialog.AlertLocalized(FindForm(), "Contract {0} cannot be executed for {1}", newTask.Contract, newTask.Account);
                return false;
            }

            if (! newTask.Schedule.IsValid)
            {
                MessageBox.Show(Resources.Localize("Schedule is not valid"));
                return false;
            }

            return true;

        }

        /// <summary>
        /// Deleting first keeps ContainsSuchTask from matching the old entry against the new one.
        /// When the new task has no contract or account, it takes the old symbol or account name.
        /// If AddTask then refuses the task, the old one stays removed.
        /// </summary>
        private void ReplaceTask(Task oldTask, Task newTask)
        {
            var oldSymbol = oldTask.Symbol;
            var oldAccountName = oldTask.AccountName;
            DeleteTask(oldTask);
            // if user clears the old symbol, then we restore it  
            if (newTask.Contract == null)
                newTask.Symbol = oldSymbol;
            if (newTask.Account == null)
                newTask.AccountName = oldAccountName;
            AddTask(newTask);
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            // delete action have to be disabled if we don't touch any row
            if (this.lvTasks.SelectedObject != null)
                DeleteTask(this.lvTasks.SelectedObject);
            UpdateButtons();
        }

        /// <summary>
        /// Modify needs both a selected row and a form that would make a valid task.
        /// </summary>
        private void UpdateButtons()
        {
            btDelete.Enabled = this.lvTasks.SelectedObject != null;
            btAdd.Enabled = IsValidUiTask();
            btModify.Enabled = btDelete.Enabled && btAdd.Enabled;
        }

		private bool IsValidUiTask()
		{
            return IsUiOrderValid() && scheduler.GetSchedule().IsValid;
		}

		/// <summary>
		/// Take-position mode needs only an account and a contract. Send-order mode also needs a
		/// positive quantity and prices that suit the order type.
		/// </summary>
		private bool IsUiOrderValid()
		{
            bool symbolValid =  cbAccount.SelectedValue != null && cbMarket.SelectedValue != null;
			if (rbTakePos.Checked)
			{
                return symbolValid;
            }
			else
			{
                return symbolValid && edSendOrderQty.Value > 0 && IsPriceOk();
            }
		}

		/// <summary>
		/// Each order type needs the prices it uses to be above zero, even though the editors
		/// accept negatives. CoveredStop also needs 0 &lt; volume &lt;= order quantity, so quantity
		/// 5 with volume 6 fails. Any type not listed always fails.
		/// </summary>
		private bool IsPriceOk()
        {
            if (cbOrderType.SelectedValue == OrderType.Market)
            {
                return true;
            }
            else if (cbOrderType.SelectedValue == OrderType.Stop ||
                     cbOrderType.SelectedValue == OrderType.Limit)
            {
                return edPrice.Price > 0;
            }
            else if (cbOrderType.SelectedValue == OrderType.StopLimit)
            {
                return edPrice.Price > 0 && edPriceAux.Price > 0;
            }
            else if (cbOrderType.SelectedValue == OrderType.CoveredStop)
            {
                return edPriceAux.Price > 0 && edVolume.Value > 0 && edVolume.Value <= edSendOrderQty.Value;  
            }
            else if (cbOrderType.SelectedValue == OrderType.TrailingStopLimit)
            {
                return edPrice.Price > 0 && edDelta.Price > 0 && edPriceAux.Price  > 0;
            }
            else if (cbOrderType.SelectedValue == OrderType.TrailingStop)
            {
                return edPrice.Price > 0 && edDelta.Price > 0;
            }
            return false;
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void RaiseUpdateButtons(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void lvTasks_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Both radio buttons are wired here, so one switch runs this twice; the result is the same
        /// each time.
        /// </summary>
        private void rbOrderKind_CheckedChanged(object sender, EventArgs e)
        {
            gbTakePos.Enabled = rbTakePos.Checked;
            gbSendOrder.Enabled = rbSendOrder.Checked;
            UpdateButtons();
        }

        /// <summary>
        /// Field visibility and formats are set before UpdateLimitPrice fills in values. Flags come
        /// last because they depend on the new order type.
        /// </summary>
        private void orderTypeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePriceControls();
            UpdateButtons();
            UpdateLimitPrice();
            UpdateFlags();
        }

        /// <summary>
        /// A sell takes the bid and a buy takes the ask, falling back to the last price when that
        /// side is 0; with bid 0 and last 101.5, a sell starts at 101.5. Both price editors get the
        /// same value. With no contract or quote, prices, delta and volume are zeroed. Changing
        /// side alone does not run this.
        /// </summary>
        void UpdateLimitPrice()
        {
            IContract contract = cbMarket.SelectedValue;
            if (contract?.CurrentPrice != null)
            {
                var price = rbSell.Checked
                    ? (contract.CurrentPrice.BidPrice != 0.0 ? contract.CurrentPrice.BidPrice : contract.CurrentPrice.LastPrice)
                    : (contract.CurrentPrice.AskPrice != 0.0 ? contract.CurrentPrice.AskPrice : contract.CurrentPrice.LastPrice);
                edPrice.setParameters(cbMarket.SelectedValue, price);
                edPriceAux.setParameters(cbMarket.SelectedValue, price);
                return;
            }

            edPrice.Price = 0;
            edPriceAux.Price = 0;
            edDelta.Price = 0;
            edVolume.Value = 0;
        }

        private void UpdateFlags()
        {
            OrderType orderType = cbOrderType.SelectedValue;
            
            cbOrderFlags.UpdateAssetClass(BRIRETO.Clients.WinForms.Classes.AssetClassConditions.GetPolicy(cbMarket.SelectedValue), orderType);
        }

        /// <summary>
        /// GetPriceCount decides how many price editors show: above 0 shows the main price, and
        /// above 1 adds the auxiliary one. Without a contract, formatting falls back to tick 1,
        /// format 0 and multiplier 0. The current prices are passed back so re-formatting keeps
        /// them.
        /// </summary>
        void UpdatePriceControls()
        {
            OrderType orderType = cbOrderType.SelectedValue;
            int coutPrice = Client.Orders.Drafts.GetPriceCount(orderType);
            lblPrice.Visible = edPrice.Visible = coutPrice > 0;
            lblPriceAux.Visible = edPriceAux.Visible = coutPrice > 1;
            lblVolume.Visible = edVolume.Visible = orderType == OrderType.CoveredStop;

            IContract contract = cbMarket.SelectedValue;
            double tickSize = contract != null ? contract.TickSize : 1;
            int priceFormat = contract != null ? contract.PriceFormat : 0;
            int priceMultiplier = contract != null ? contract.PriceMultiplier : 0;
            if (coutPrice > 0)
                edPrice.setParameters(priceFormat, priceMultiplier, tickSize, edPrice.Price);
            if (coutPrice > 1)
                edPriceAux.setParameters(priceFormat, priceMultiplier, tickSize, edPriceAux.Price);

            lblDelta.Visible = edDelta.Visible = orderType == OrderType.TrailingStopLimit || orderType == OrderType.TrailingStop;
            // The main price is labelled Stop when a second price exists or the type is Stop or
            // TrailingStop, and Limit otherwise.
            lblPrice.Text = coutPrice > 1 ||
                            orderType == OrderType.Stop ||
                            orderType == OrderType.TrailingStop
                ? "Stop:" : "Limit:";
            edDelta.SetMinValueToTickSize(contract);
        }
        
        /// <summary>
        /// Gives 0 when the contract or its current price is null.
        /// </summary>
        private double GetContractLastPrice(IContract? contract)
        {
            return contract is not { CurrentPrice: { } }
                ? 0
                : contract.CurrentPrice.LastPrice;
        }

        private void scheduler_ScheduleChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Wired to SelectedValueChanged. Order types are refreshed for the new contract before
        /// flags, since the flags use the selected order type.
        /// </summary>
        private void cbMarket_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdatePriceControls();
            UpdateButtons();
            UpdateLimitPrice();
            UpdateOrderTypes();   
            UpdateFlags();
        }
        
        void UpdateOrderTypes()
        {
            cbOrderType.UpdateAssetClass(cbMarket.SelectedValue);  
        }

        private void edSendOrderQty_ValueChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

		/// <summary>
		/// Wired only to rbSell, but the two buttons are exclusive, so this runs whenever either
		/// one toggles and recolours both.
		/// </summary>
		private void rbSell_CheckedChanged(object sender, EventArgs e)
        {
            rbBuy.BackColor = rbBuy.Checked ? Global.clLong : SystemColors.Control;
			rbSell.BackColor = rbSell.Checked ? Global.clShort : SystemColors.Control;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the starting states: take-position mode, buy, automatic sending and market orders.
        /// edTakePosQty's decimal bounds are 1000 and 1000 with the sign flag, giving -1000..1000.
        /// TextChanged on the main price, auxiliary price, delta, volume and order quantity
        /// refreshes the buttons.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TaskManager));
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btAdd = new System.Windows.Forms.Button();
            this.btModify = new System.Windows.Forms.Button();
            this.btDelete = new System.Windows.Forms.Button();
            this.lbAccount = new System.Windows.Forms.Label();
            this.rbTakePos = new System.Windows.Forms.RadioButton();
            this.rbSendOrder = new System.Windows.Forms.RadioButton();
            this.gbTakePos = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.edTakePosQty = new System.Windows.Forms.NumericUpDown();
            this.gbSendOrder = new System.Windows.Forms.GroupBox();
            this.edDelta = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
            this.lblDelta = new System.Windows.Forms.Label();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.rbBuy = new System.Windows.Forms.RadioButton();
            this.rbSell = new System.Windows.Forms.RadioButton();
            this.edPrice = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
            this.chbStopWhenFilled = new System.Windows.Forms.CheckBox();
            this.cbOrderFlags = new BRIRETO.Clients.WinForms.Controls.OrderFlagsCombo();
            this.cbOrderType = new BRIRETO.Clients.WinForms.Controls.OrderTypeCombo();
            this.label7 = new System.Windows.Forms.Label();
            this.edVolume = new BRIRETO.Clients.WinForms.Controls.QuantityEditor();
            this.label8 = new System.Windows.Forms.Label();
            this.lblPrice = new System.Windows.Forms.Label();
            this.edSendOrderQty = new BRIRETO.Clients.WinForms.Controls.QuantityEditor();
            this.lblVolume = new System.Windows.Forms.Label();
            this.edPriceAux = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
            this.lblPriceAux = new System.Windows.Forms.Label();
            this.gbOrder = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.rbSendAutomatically = new System.Windows.Forms.RadioButton();
            this.rbAskConfirmation = new System.Windows.Forms.RadioButton();
            this.cbAccount = new BRIRETO.Clients.WinForms.Controls.Selectors.AccountCombo();
            this.cbMarket = new BRIRETO.Clients.WinForms.Controls.ContractLookup();
            this.scheduler = new BRIRETO.Clients.WinForms.Controls.Scheduler.Scheduler();
            this.lvTasks = new TaskListView();
            this.gbTakePos.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edTakePosQty)).BeginInit();
            this.gbSendOrder.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.gbOrder.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btAdd
            // 
            resources.ApplyResources(this.btAdd, "btAdd");
            this.btAdd.Name = "btAdd";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // btModify
            // 
            resources.ApplyResources(this.btModify, "btModify");
            this.btModify.Name = "btModify";
            this.btModify.UseVisualStyleBackColor = true;
            this.btModify.Click += new System.EventHandler(this.btModify_Click);
            // 
            // btDelete
            // 
            resources.ApplyResources(this.btDelete, "btDelete");
            this.btDelete.Name = "btDelete";
            this.btDelete.UseVisualStyleBackColor = true;
            this.btDelete.Click += new System.EventHandler(this.btDelete_Click);
            // 
            // lbAccount
            // 
            resources.ApplyResources(this.lbAccount, "lbAccount");
            this.lbAccount.Name = "lbAccount";
            // 
            // rbTakePos
            // 
            resources.ApplyResources(this.rbTakePos, "rbTakePos");
            this.rbTakePos.Checked = true;
            this.rbTakePos.Name = "rbTakePos";
            this.rbTakePos.TabStop = true;
            this.rbTakePos.UseVisualStyleBackColor = true;
            this.rbTakePos.CheckedChanged += new System.EventHandler(this.rbOrderKind_CheckedChanged);
            // 
            // rbSendOrder
            // 
            resources.ApplyResources(this.rbSendOrder, "rbSendOrder");
            this.rbSendOrder.Name = "rbSendOrder";
            this.rbSendOrder.UseVisualStyleBackColor = true;
            this.rbSendOrder.CheckedChanged += new System.EventHandler(this.rbOrderKind_CheckedChanged);
            // 
            // gbTakePos
            // 
            this.gbTakePos.Controls.Add(this.label2);
            this.gbTakePos.Controls.Add(this.edTakePosQty);
            resources.ApplyResources(this.gbTakePos, "gbTakePos");
            this.gbTakePos.Name = "gbTakePos";
            this.gbTakePos.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // edTakePosQty
            // 
            resources.ApplyResources(this.edTakePosQty, "edTakePosQty");
            this.edTakePosQty.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.edTakePosQty.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.edTakePosQty.Name = "edTakePosQty";
            // 
            // gbSendOrder
            // 
            this.gbSendOrder.Controls.Add(this.edDelta);
            this.gbSendOrder.Controls.Add(this.lblDelta);
            this.gbSendOrder.Controls.Add(this.flowLayoutPanel2);
            this.gbSendOrder.Controls.Add(this.edPrice);
            this.gbSendOrder.Controls.Add(this.chbStopWhenFilled);
            this.gbSendOrder.Controls.Add(this.cbOrderFlags);
            this.gbSendOrder.Controls.Add(this.label3);
            this.gbSendOrder.Controls.Add(this.cbOrderType);
            this.gbSendOrder.Controls.Add(this.label7);
            this.gbSendOrder.Controls.Add(this.edVolume);
            this.gbSendOrder.Controls.Add(this.label8);
            this.gbSendOrder.Controls.Add(this.lblPrice);
            this.gbSendOrder.Controls.Add(this.edSendOrderQty);
            this.gbSendOrder.Controls.Add(this.lblVolume);
            this.gbSendOrder.Controls.Add(this.edPriceAux);
            this.gbSendOrder.Controls.Add(this.lblPriceAux);
            resources.ApplyResources(this.gbSendOrder, "gbSendOrder");
            this.gbSendOrder.Name = "gbSendOrder";
            this.gbSendOrder.TabStop = false;
            // 
            // edDelta
            // 
            this.edDelta.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.edDelta, "edDelta");
            this.edDelta.ForeColor = System.Drawing.SystemColors.WindowText;
            this.edDelta.MaxValue = 1000000D;
            this.edDelta.MinValue = 0D;
            this.edDelta.Name = "edDelta";
            this.edDelta.Price = 0D;
            this.edDelta.TextChanged += new System.EventHandler(this.RaiseUpdateButtons);
            // 
            // lblDelta
            // 
            resources.ApplyResources(this.lblDelta, "lblDelta");
            this.lblDelta.Name = "lblDelta";
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(this.flowLayoutPanel2, "flowLayoutPanel2");
            this.flowLayoutPanel2.Controls.Add(this.rbBuy);
            this.flowLayoutPanel2.Controls.Add(this.rbSell);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // rbBuy
            // 
            resources.ApplyResources(this.rbBuy, "rbBuy");
            this.rbBuy.Checked = true;
            this.rbBuy.Name = "rbBuy";
            this.rbBuy.TabStop = true;
            this.rbBuy.UseVisualStyleBackColor = true;
            // 
            // rbSell
            // 
            resources.ApplyResources(this.rbSell, "rbSell");
            this.rbSell.Name = "rbSell";
            this.rbSell.TabStop = true;
            this.rbSell.UseVisualStyleBackColor = true;
            this.rbSell.CheckedChanged += new System.EventHandler(this.rbSell_CheckedChanged);
            // 
            // edPrice
            // 
            this.edPrice.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.edPrice, "edPrice");
            this.edPrice.ForeColor = System.Drawing.SystemColors.WindowText;
            this.edPrice.MaxValue = 1000000D;
            this.edPrice.MinValue = -1000000D;
            this.edPrice.Name = "edPrice";
            this.edPrice.Price = 0D;
            this.edPrice.TextChanged += new System.EventHandler(this.RaiseUpdateButtons);
            // 
            // chbStopWhenFilled
            // 
            resources.ApplyResources(this.chbStopWhenFilled, "chbStopWhenFilled");
            this.chbStopWhenFilled.Name = "chbStopWhenFilled";
            this.chbStopWhenFilled.UseVisualStyleBackColor = true;
            // 
            // cbOrderFlags
            // 
            this.cbOrderFlags.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbOrderFlags.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbOrderFlags.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbOrderFlags.DropDownHeight = 150;
            this.cbOrderFlags.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbOrderFlags, "cbOrderFlags");
            this.cbOrderFlags.FormattingEnabled = true;
            this.cbOrderFlags.Name = "cbOrderFlags";
            this.cbOrderFlags.SelectedValue = BRIRETO.Api.Values.Orders.OrderFlags.None;
            // 
            // cbOrderType
            // 
            this.cbOrderType.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbOrderType.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbOrderType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbOrderType.DropDownHeight = 150;
            this.cbOrderType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbOrderType, "cbOrderType");
            this.cbOrderType.FormattingEnabled = true;
            this.cbOrderType.Name = "cbOrderType";
            this.cbOrderType.SelectedValue = BRIRETO.Api.Values.Orders.OrderType.Market;
            this.cbOrderType.SelectedIndexChanged += new System.EventHandler(this.orderTypeCombo_SelectedIndexChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // edVolume
            // 
            resources.ApplyResources(this.edVolume, "edVolume");
            this.edVolume.FormattingEnabled = true;
            this.edVolume.Items.AddRange(new object[] {
            resources.GetString("edVolume.Items"),
            resources.GetString("edVolume.Items1"),
            resources.GetString("edVolume.Items2"),
            resources.GetString("edVolume.Items3"),
            resources.GetString("edVolume.Items4"),
            resources.GetString("edVolume.Items5"),
            resources.GetString("edVolume.Items6"),
            resources.GetString("edVolume.Items7")});
            this.edVolume.MaxValue = 100;
            this.edVolume.Name = "edVolume";
            this.edVolume.Value = 0;
            this.edVolume.TextChanged += new System.EventHandler(this.RaiseUpdateButtons);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // lblPrice
            // 
            resources.ApplyResources(this.lblPrice, "lblPrice");
            this.lblPrice.Name = "lblPrice";
            // 
            // edSendOrderQty
            // 
            this.edSendOrderQty.FormattingEnabled = true;
            resources.ApplyResources(this.edSendOrderQty, "edSendOrderQty");
            this.edSendOrderQty.MaxValue = 100;
            this.edSendOrderQty.Name = "edSendOrderQty";
            this.edSendOrderQty.Value = 0;
            this.edSendOrderQty.TextChanged += new System.EventHandler(this.edSendOrderQty_ValueChanged);
            // 
            // lblVolume
            // 
            resources.ApplyResources(this.lblVolume, "lblVolume");
            this.lblVolume.Name = "lblVolume";
            // 
            // edPriceAux
            // 
            this.edPriceAux.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.edPriceAux, "edPriceAux");
            this.edPriceAux.ForeColor = System.Drawing.SystemColors.WindowText;
            this.edPriceAux.MaxValue = 1000000D;
            this.edPriceAux.MinValue = -1000000D;
            this.edPriceAux.Name = "edPriceAux";
            this.edPriceAux.Price = 0D;
            this.edPriceAux.TextChanged += new System.EventHandler(this.RaiseUpdateButtons);
            // 
            // lblPriceAux
            // 
            resources.ApplyResources(this.lblPriceAux, "lblPriceAux");
            this.lblPriceAux.Name = "lblPriceAux";
            // 
            // gbOrder
            // 
            this.gbOrder.Controls.Add(this.flowLayoutPanel1);
            this.gbOrder.Controls.Add(this.cbAccount);
            this.gbOrder.Controls.Add(this.lbAccount);
            this.gbOrder.Controls.Add(this.rbSendOrder);
            this.gbOrder.Controls.Add(this.rbTakePos);
            this.gbOrder.Controls.Add(this.gbTakePos);
            this.gbOrder.Controls.Add(this.cbMarket);
            this.gbOrder.Controls.Add(this.label1);
            this.gbOrder.Controls.Add(this.gbSendOrder);
            resources.ApplyResources(this.gbOrder, "gbOrder");
            this.gbOrder.Name = "gbOrder";
            this.gbOrder.TabStop = false;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.rbSendAutomatically);
            this.flowLayoutPanel1.Controls.Add(this.rbAskConfirmation);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // rbSendAutomatically
            // 
            resources.ApplyResources(this.rbSendAutomatically, "rbSendAutomatically");
            this.rbSendAutomatically.Checked = true;
            this.rbSendAutomatically.Name = "rbSendAutomatically";
            this.rbSendAutomatically.TabStop = true;
            this.rbSendAutomatically.UseVisualStyleBackColor = true;
            // 
            // rbAskConfirmation
            // 
            resources.ApplyResources(this.rbAskConfirmation, "rbAskConfirmation");
            this.rbAskConfirmation.Name = "rbAskConfirmation";
            this.rbAskConfirmation.UseVisualStyleBackColor = true;
            // 
            // cbAccount
            // 
            this.cbAccount.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbAccount.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbAccount.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbAccount.DropDownHeight = 150;
            this.cbAccount.FormattingEnabled = true;
            resources.ApplyResources(this.cbAccount, "cbAccount");
            this.cbAccount.Name = "cbAccount";
            this.cbAccount.SelectedValue = null;
            this.cbAccount.SelectedIndexChanged += new System.EventHandler(this.RaiseUpdateButtons);
            // 
            // cbMarket
            // 
            this.cbMarket.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.cbMarket, "cbMarket");
            this.cbMarket.Name = "cbMarket";
            this.cbMarket.SelectedValueChanged += new System.EventHandler(this.cbMarket_SelectedIndexChanged);
            // 
            // scheduler
            // 
            resources.ApplyResources(this.scheduler, "scheduler");
            this.scheduler.Caption = "Schedule";
            this.scheduler.InitialScheduleKind = BRIRETO.Clients.WinForms.Controls.Scheduler.ScheduleKind.Monthly;
            this.scheduler.Name = "scheduler";
            this.scheduler.ShowStopTime = true;
            this.scheduler.ScheduleChanged += new System.EventHandler(this.scheduler_ScheduleChanged);
            // 
            // lvTasks
            // 
            this.lvTasks.AllowColumnReorder = true;
            resources.ApplyResources(this.lvTasks, "lvTasks");
            this.lvTasks.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            this.lvTasks.FullRowSelect = true;
            this.lvTasks.HideSelection = false;
            this.lvTasks.Name = "lvTasks";
            this.lvTasks.SelectedObject = null;
            this.lvTasks.SortColumn = "Task";
            this.lvTasks.SortReverse = false;
            this.lvTasks.UseCompatibleStateImageBehavior = false;
            this.lvTasks.View = System.Windows.Forms.View.Details;
            this.lvTasks.VirtualMode = true;
            this.lvTasks.SelectedObjectChanged += new BRIRETO.WinForms.ExtListView.BaseExtListView<Task, TaskList>.OnSelectedObjectChangedEvent(this.lvTasks_OnSelectedObjectChanged);
            this.lvTasks.SelectedIndexChanged += new System.EventHandler(this.lvTasks_SelectedIndexChanged);
            // 
            // TaskManager
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.scheduler);
            this.Controls.Add(this.gbOrder);
            this.Controls.Add(this.btDelete);
            this.Controls.Add(this.btModify);
            this.Controls.Add(this.btAdd);
            this.Controls.Add(this.lvTasks);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "TaskManager";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TaskManager_FormClosing);
            this.Load += new System.EventHandler(this.TaskManager_Load);
            this.gbTakePos.ResumeLayout(false);
            this.gbTakePos.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edTakePosQty)).EndInit();
            this.gbSendOrder.ResumeLayout(false);
            this.gbSendOrder.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.gbOrder.ResumeLayout(false);
            this.gbOrder.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
