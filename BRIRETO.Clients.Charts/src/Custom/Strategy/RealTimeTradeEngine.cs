/*
 * Sends strategy orders to the live order API, tracks them by their current order ID, and reports
 * each one back to the base engine once it is finished. SendToExecution converts large limit
 * orders to icebergs, sets the submission type, asks the user for confirmation when configured,
 * then sends one order or an OCO pair and records each sent order in _sentOrders. Order API events
 * look the order up there, move it to a new key when confirmation changes its ID, and call
 * Completed once it is finalized. Orders that are not yet finalized wait in _partiallyFilled and
 * are re-checked by a 64 ms timer. Login rebuilds the tracking map, and Dispose detaches events
 * and cancels still-working orders.
 */
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Utils;
using LanguageExt;
using static LanguageExt.Prelude;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Custom.Strategy.UI;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.Clients.WinForms.Classes.Global;
using Resources = BRIRETO.WinForms.Classes.Resources;
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    /// <summary>
    /// RT realization of Trade Engine
    /// </summary>
    internal class RealTimeTradeEngine : TradeEngine
	{
        /// <summary>
        /// This is the System.Windows.Forms timer, so Tick runs on the UI thread. It is started
        /// only by DeferredPartiallyCompleted and stops itself once nothing is deferred.
        /// </summary>
        private readonly Timer _partiallyTimer = new Timer();
        /// <summary>
        /// Maps each tracked order's current ID to its strategy order. Completed succeeds only
        /// while the entry exists, so removing it is what keeps the completion event from being
        /// raised twice.
        /// </summary>
        private readonly Dictionary<OrderID, TORLAFENStrategyOrder> _sentOrders = new Dictionary<OrderID, TORLAFENStrategyOrder>();
        /// <summary>
        /// Holds orders whose completion was deferred because the live order was not yet finalized.
        /// The timer polls these entries until each one completes.
        /// </summary>
        private readonly Dictionary<OrderID, TORLAFENStrategyOrder> _partiallyFilled = new Dictionary<OrderID, TORLAFENStrategyOrder>();

        /// <summary>
        /// Handlers are attached to the global client, so Dispose must run to detach them;
        /// otherwise the client keeps this engine reachable and it keeps reacting to events.
        /// </summary>
        internal RealTimeTradeEngine(Runner runner, string accountSpec, Action<StrategyOrder> registerOrder) :
            base(runner, registerOrder)
        {
            AccountSpec = accountSpec;
            Client.Orders.OrderStateChanged += TalriTia_OnOrderStateChanged;
            Client.Orders.OrderConfirmed += TalriTia_OnOrderConfirmed;
            Client.Orders.OrderFilled += TalriTia_OnOrderFilled;
            Client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;
            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;

            // Only the interval is set here; the timer stays disabled until an order is deferred.
            _partiallyTimer.Interval = 64;
            _partiallyTimer.Tick += PartiallyTimer_Tick;
        }

        /// <summary>
        /// Clears the cached assembly name after the base has switched to the new strategy context.
        /// </summary>
        internal override void SetContext(IStrategy strategy) {
            base.SetContext(strategy);
            CurrentContextStrategyAssemblyName = null;
        }
        private string CurrentContextStrategyAssemblyName { get; set; }

        /// <summary>
        /// Resolved again on every read of IAccountOrBlock.
        /// </summary>
        internal readonly string AccountSpec;

        private static ITalriTia Client => Global.Client;

        private static IOrdersApi Orders => Client.Orders;

		#region Find Accounts and Pools

		/// <summary>
		/// An account is tried first and an allocation block second, so a spec that matches both
		/// resolves to the account. Returns null when neither exists.
		/// </summary>
		public static IAccountOrBlock FindAccountOrBlock(string spec)
		{
			var account = Client.Accounts.Get(spec);
			if (account != null)
				return new AccountOrBlock(account);

			var block = Client.Allocation.Get(spec);
			if (block != null)
				return new AccountOrBlock(Client.Allocation.Create(block));

		    return null;
		}
	    #endregion

        #region Log
        /// <summary>
        /// string.Format is applied only when args are given, so text without arguments is used as
        /// written. The order, its name and the formatted entry order are then prefixed; with no
        /// entry order the third slot is empty.
        /// </summary>
        private void WriteLog(StrategyOrder order, string Text, params object[] args) {
            if (args.Length > 0) {
                Text = string.Format(Text, args);
            }

            if (order != null) {
                Text = string.Format("{0} {1} {2}" + Text, order, order.OrderName,
                    order.EntryOrder != null ? Singleton<StrategyOrderFormatter>.Instance.Format(order.EntryOrder) : string.Empty);
            }
            // Every message is stored in the chart log file with the source "Trade Engine".
            StaticAccess.FileChartLogStorage.Add(new LogMessage(Text, "Trade Engine", true, DateTime.Now, null));
        }
        #endregion

        #region StrategyExitService
        /// <summary>
        /// Iterates over a copy because CompleteIfFinalized can remove entries from
        /// _partiallyFilled through Completed, which would break enumeration of the live
        /// dictionary.
        /// </summary>
        private void PartiallyTimer_Tick(object sender, EventArgs e) {
            if (_partiallyFilled.Count > 0) {
                foreach (var update in new List<TORLAFENStrategyOrder>(_partiallyFilled.Values)) {
                    CompleteIfFinalized(update);
                }
            }
            // This expression can only switch the timer off, never on. It stops once every
            // deferred order has completed.
            _partiallyTimer.Enabled = _partiallyTimer.Enabled && (_partiallyFilled.Count > 0);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Handlers are detached before cancelling, so the resulting cancel events do not come back
        /// into an engine that is being torn down.
        /// </summary>
        public override void Dispose()
        {
            Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
            Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            Client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
            Client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
            Client.Orders.OrderConfirmed -= TalriTia_OnOrderConfirmed;
            Client.Orders.OrderFilled -= TalriTia_OnOrderFilled;

            // Iterates over a copy of the keys, because the map itself is not safe to enumerate
            // while it may change.
            foreach (var orderID in new List<OrderID>(_sentOrders.Keys))
            {
                // Only IDs marked as working are looked up; each one found that is not in a final
                // state is cancelled.
                if (orderID.IsWorkingID)
                {
                    var order = Client.Orders.Get(orderID);
                    if (order != null && !order.IsFinalState)
                        Orders.CancelOrder(order.ID);
                }                
            }
            _partiallyTimer.Stop();
            _partiallyTimer.Tick -= PartiallyTimer_Tick;
            base.Dispose();
        }
        #endregion

        #region Events subscriber
        /// <summary>
        /// Only prices for the runner's own contract trigger exit checks. A null contract, or a
        /// runner with no contract info, is ignored.
        /// </summary>
        private void TalriTia_OnPriceChanged(ITalriTia a, PriceChangedEventArgs e)
        {
            if (e.Contract == null || !Equals(e.Contract, Runner?.ContractInfo?.Contract))
                return;
            CheckExitStrategies();
        }

        /// <summary>
        /// Updates for orders this engine does not track are ignored. After any update the order is
        /// checked for completion and registered again.
        /// </summary>
        private void TalriTia_OnCommandUpdated(ITalriTia a, CommandUpdatedEventArgs e)
        {
            var rtOrder = Find(e.Order.ID);
            if (rtOrder != null)
            {
                // command has been executed
                if (e.Command.State == CommandState.Succeeded)
                {
                    // After a successful command the draft is overwritten from the live order, so
                    // later comparisons in IsEqualOrder use what the server actually holds.
                    rtOrder.Draft.Quantity = rtOrder.TORLAFENOrder.Quantity; //restore main features
                    rtOrder.Draft.Type = rtOrder.TORLAFENOrder.Type;
                    rtOrder.Draft.Price = rtOrder.TORLAFENOrder.Price;
                    rtOrder.Draft.Price2 = rtOrder.TORLAFENOrder.Price2;
                }
                CompleteIfFinalized(rtOrder);
                RegisterOrder(rtOrder);
            }
        }

        /// <summary>
        /// Login replaces the order objects, so each tracked entry with a working ID is re-attached
        /// to the order the API now returns. Entries without a working ID, or that are no longer
        /// found, are dropped. Deferred orders are not re-added to the timer list here.
        /// </summary>
        private void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs __)
        {   // reset order state after login
            var sentCopy = new Dictionary<OrderID, TORLAFENStrategyOrder>(_sentOrders);
            _sentOrders.Clear();
            _partiallyFilled.Clear();
            foreach (var pair in sentCopy)
            {
                if (pair.Key.IsWorkingID)
                {
                    pair.Value.TORLAFENOrder = Orders.Get(pair.Key);
                    if (pair.Value.TORLAFENOrder != null)
                        _sentOrders.Add(pair.Key, pair.Value);
                }
            }
        }
        #endregion

        #region Account, OrderRouting, AllocationBlock, OCO
        // Find theAccountOrAllocationBlock for trading from the given spec
        public IAccountOrBlock IAccountOrBlock
        {
            // Resolves the spec on every access and throws StrategyException when neither an
            // account nor a block matches. CreateOrder reads this property up to twice, which
            // means two lookups.
            get
            {
                var accountOrBlock = FindAccountOrBlock(AccountSpec);
                if (accountOrBlock == null)
                    throw new StrategyException(null, null, "Account is not found: {0}", AccountSpec);
                return accountOrBlock;
            }
        }

        #endregion

        #region Orders handlers
        /// <summary>
        /// Finalized requires a final state, no pending command, and a filled, cancelled or failed
        /// outcome. For example, a cancelled order with a modify still pending is not finalized and
        /// gets deferred.
        /// </summary>
        private static bool IsFinalized(IOrder order)
        {
            return order.IsFinalState && order.Commands.Pending == null &&
                (order.IsFilled || order.CurrentState == OrderState.Cancelled || order.CurrentState == OrderState.Failed);
        }

        /// <summary>
        /// A null order, such as the result of Find for an untracked ID, is ignored.
        /// </summary>
        private void CompleteIfFinalized(TORLAFENStrategyOrder order)
        {
            if (order != null) {
                //in case of partially filled order we defer completion event till it is finalized
                if (IsFinalized(order.TORLAFENOrder)) {
                    Completed(order);
                }
                else {
                    DeferredPartiallyCompleted(order);
                }
            }
        }

        /// <summary>
        /// Only fills that leave the order in a final state are handled here. Earlier partial fills
        /// are left to state-change events.
        /// </summary>
        private void TalriTia_OnOrderFilled(ITalriTia a, OrderFilledEventArgs e)
        {
            if (e.Order.IsFinalState)
            {
                var rtOrder = Find(e.Order.ID);
                CompleteIfFinalized(rtOrder);
            }
        }

        /// <summary>
        /// The outcome of Remove decides whether anything happens, so duplicate events for the same
        /// order fall through silently.
        /// </summary>
        private void Completed(TORLAFENStrategyOrder rtOrder)
        {
            if (_sentOrders.Remove(rtOrder.TORLAFENOrder.ID)) { //raise complete event only once
                _partiallyFilled.Remove(rtOrder.TORLAFENOrder.ID);
                base.Completed(rtOrder);
                RegisterOrder(rtOrder);
            }
        }

        /// <summary>
        /// Returns null for IDs that are not tracked.
        /// </summary>
        private TORLAFENStrategyOrder Find(OrderID orderID)
        {
            _sentOrders.TryGetValue(orderID, out var so);
            return so;
        }

        /// <summary>
        /// Confirmation gives the order a new ID, so the entry moves from the original ID to the
        /// new one. Later events carry the new ID and must find the order under it.
        /// </summary>
        private void TalriTia_OnOrderConfirmed(ITalriTia a, OrderConfirmedEventArgs e)
        {
            var rtOrder = Find(e.OriginalOrderID);
            if (rtOrder != null)
            {
                _sentOrders.Remove(e.OriginalOrderID);
                _sentOrders.Add(e.Order.ID, rtOrder);
                RegisterOrder(rtOrder);
            }
        }

        private void TalriTia_OnOrderStateChanged(ITalriTia a, OrderStateChangedEventArgs e)
        {
            OnOrderStateChanged(e.Order);
        }

        /// <summary>
        /// Events for orders this engine did not send are ignored.
        /// </summary>
        private void OnOrderStateChanged(IOrder order)
        {
            var rtOrder = Find(order.ID);
            if (rtOrder == null)
                return;

            if (order.CurrentState == OrderState.Failed)
            {
                // Stop exit and price limit re-sending
                if (order.Type == OrderType.Stop && order.States.Current.Comments.ToLower().Contains("invalid trigger price"))
                {
                    // The failed stop is untracked, turned into a market order with no price, sent
                    // again and tracked under its new ID. The method returns early, so the
                    // strategy order is not completed and stays active.
                    WriteLog(rtOrder, "Strategy Stop Order was rejected, because of price move. Market order will be sent instead.");
                    // remove StopOrder that is failed
                    _sentOrders.Remove(rtOrder.TORLAFENOrder.ID);
                    rtOrder.TORLAFENOrder = null;
                    // and send market order instead of stop
                    rtOrder.Draft.Type = OrderType.Market;
                    rtOrder.Draft.Price = null;
                    rtOrder.TORLAFENOrder = Orders.SendOrder(rtOrder.Draft.ToApiUnsafe());
                    _sentOrders.Add(rtOrder.TORLAFENOrder.ID, rtOrder);
                    RegisterOrder(rtOrder);
                    MessageDialog.AlertModelessLocalized(OwnerStyle.None,
                        "Strategy Stop Order was rejected, because of price move. Market order is sent instead: #{0} {1} {2}",
                        order.TicketNumber, order.ToString(), rtOrder.OrderName);
                    return;
                }

                // Other failures are logged with the last price, and stop-exit orders also alert
                // the user. The method then falls through, and because Failed counts as finalized,
                // the order is completed once no command is pending.
                WriteLog(rtOrder, "Rejected. Last price: {0}", rtOrder.LastPrice);
                if (rtOrder.IsStopExit)
                {
                    MessageDialog.AlertModelessLocalized(OwnerStyle.None,
                        "Strategy Exit Order was rejected: #{0} {1} {2}",
                        rtOrder.TicketNumber, rtOrder.TORLAFENOrder.ToString(), rtOrder.OrderName);
                }
            }

            // Send order completion event if confirmed
            CompleteIfFinalized(rtOrder);

            RegisterOrder(rtOrder);
        }

        /// <summary>
        /// The indexer is used so that deferring the same order again overwrites its entry instead
        /// of throwing on a duplicate key.
        /// </summary>
        private void DeferredPartiallyCompleted(TORLAFENStrategyOrder order)
        {
            _partiallyFilled[order.TORLAFENOrder.ID] = order;
            _partiallyTimer.Enabled = true;
            RegisterOrder(order);
        }
        #endregion

        #region Create Order

        /// <summary>
        /// An allocation block, when one is resolved, takes precedence over the account. The order
        /// comment identifies the order, the strategy and the source chart.
        /// </summary>
        internal protected override StrategyOrder CreateOrder(UINewOrderDraft draft, string orderName, SignalFlags signalFlags, string entryOrderName, bool total)
        {
            if (IAccountOrBlock.AllocationBlock != null)
                draft.UIAllocationBlock = IAccountOrBlock.AllocationBlock.ToUI();
            else
                draft.Account = Optional(IAccountOrBlock.Account);

            draft.Comments = CreateComment(orderName, entryOrderName);

            return new TORLAFENStrategyOrder(this, draft, orderName, CurrentContextStrategy, signalFlags, entryOrderName, total);
        }

        #endregion

        #region Confirmations
        protected override void SendToExecution(List<StrategyOrder> orders)
        {
            #region Confirmations
            // An empty batch sends nothing.
            if (orders.Count == 0)
                return;

            // The iceberg conversion runs only when a show-only quantity below int.MaxValue has
            // been set.
            if (_ShowOnlyQuantity < int.MaxValue)
                foreach (var order in orders)
                    CheckShowOnlyQty(order.Draft);

            // This is a lazy sequence; SetDraftIsManual enumerates it and sets the submission type
            // directly on each order's draft.
            var drafts = orders.Select(order => order.Draft);
            SetDraftIsManual(drafts);
            #endregion

            // A single order is sent on its own. Otherwise the first two orders are sent as an OCO
            // pair and any further orders are not sent.
            if (orders.Count == 1)
            {
                var rtOrder = orders[0] as TORLAFENStrategyOrder;
                rtOrder.Check();
                if (CanSend(rtOrder))
                    rtOrder.TORLAFENOrder = Orders.SendOrder(rtOrder.Draft.ToApiUnsafe());
                else
                    rtOrder.Discarded = true;
            }
            else
            {
                var rtOrder = orders[0] as TORLAFENStrategyOrder;
                var rtOrder2 = orders[1] as TORLAFENStrategyOrder;
                rtOrder.Check();
                rtOrder2.Check();
                // Both orders are marked discarded before confirmation and are cleared only after
                // the OCO pair is sent, so a declined pair stays discarded.
                rtOrder.Discarded = true;
                rtOrder2.Discarded = true;
                if (CanSend(orders.ToArray()))
                {
                    var orderArray = Orders.SendOCOOrders(rtOrder.Draft.ToApiUnsafe(), rtOrder2.Draft.ToApiUnsafe());
                    rtOrder.TORLAFENOrder = orderArray[0];
                    rtOrder2.TORLAFENOrder = orderArray[1];
                    // Each order of the pair is linked to the other.
                    rtOrder.OCO = rtOrder2;
                    rtOrder2.OCO = rtOrder;
                    rtOrder.Discarded = false;
                    rtOrder2.Discarded = false;
                }
            }
            // Only orders that received a live order are tracked and registered.
            foreach (TORLAFENStrategyOrder order in orders)
            {
                if (order.TORLAFENOrder != null)
                {
                    _sentOrders.Add(order.TORLAFENOrder.ID, order);
                    RegisterOrder(order);
                }
            }
        }

        /// <summary>
        /// CanSend passes AskConfirmations by ref to the dialogs, so they can change it.
        /// SetDraftIsManual reads it before that happens.
        /// </summary>
        private bool IsManual => Runner.Config.AskConfirmations;

        private void SetDraftIsManual(IEnumerable<UIOrderDraft> drafts)
        {
            drafts.ForEach(draft => draft.SubmissionType = IsManual ? SubmissionType.Manual : SubmissionType.Automatic);
        }

        /// <summary>
        /// Returns true at once when confirmations are off. One order gets the order confirmation
        /// dialog; several orders get one message listing each draft on its own line. A decline is
        /// logged once for each order.
        /// </summary>
        private bool CanSend(params StrategyOrder[] orders)
        {
            bool send = true;
            if (Runner.Config.AskConfirmations)
            {
                if (Runner.Config.ConfirmationsWithSound)
                {
                    Sound.Play(null);
                }
                if (orders.Length == 1)
                {
                    send = OrderConfirmationDialog.Confirm(ref Runner.Config.AskConfirmations, null, new UIOrderDraft[] { orders[0].Draft });
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (StrategyOrder order in orders)
                    {
                        sb.AppendFormat("{0}\n", order.Draft);
                    }
                    send = MessageDialog.Confirm(OwnerStyle.None, ref Runner.Config.AskConfirmations, sb.ToString(), Resources.Localize("Confirm Trading Strategy orders"), true);
                }
            }
            if (!send)
            {
                foreach (StrategyOrder order in orders)
                {
                    WriteLog(order, "Declined by user");
                }
            }
            return send;
        }

        /// <summary>
        /// Example: with a show-only quantity of 100, a limit order for 500 becomes an iceberg
        /// showing 100, while a limit order for 100 stays a plain limit. Other order types are left
        /// unchanged.
        /// </summary>
        private void CheckShowOnlyQty(UIOrderDraft draft)
        {
            if (draft.Type == OrderType.Limit && _ShowOnlyQuantity < draft.Quantity)
            {
                draft.Type = OrderType.Iceberg;
                draft.IcebergData = new IcebergData(_ShowOnlyQuantity);
            }
        }

        #endregion

        #region Strategy Trading Methods
        /// <summary>
        /// Cancels only a live order that is not final, has reached at least Routed and has no
        /// pending command. Otherwise the request is silently dropped.
        /// </summary>
        protected override void Cancel(StrategyOrder order)
        {
            var torlafenOrder = (order as TORLAFENStrategyOrder).TORLAFENOrder;
            if (torlafenOrder != null && !torlafenOrder.IsFinalState && torlafenOrder.CurrentState >= OrderState.Routed && torlafenOrder.Commands.Pending == null)
            {
                if (HasFailedCommand(torlafenOrder, CommandType.Cancel))
                {
                    WriteLog(order, "Cancel declined, because of failed command");
                    return;
                }
                Orders.CancelOrder((order as TORLAFENStrategyOrder).TORLAFENOrder.ID);
            }
        }

        /// <summary>
        /// For preventing order sending problem #27423. This method returns true, if last command has failed and failure message is in 5 seconds.
        /// </summary>
        private bool HasFailedCommand(IOrder order, CommandType cmdType)
        {
            // Example: a cancel that failed 3 seconds ago blocks a new cancel, while one that
            // failed 6 seconds ago does not. Time is measured in UTC against the command
            // timestamp.
            if (order.Commands.Last().State == CommandState.Fail && order.Commands.Last().Type == cmdType)
            {
                if ((DateTime.UtcNow - order.Commands.Last().Timestamp).TotalSeconds < 5)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// An unchanged order is not resent. While a command is pending the modification is dropped
        /// rather than queued.
        /// </summary>
        protected override void Modify(StrategyOrder original, StrategyOrder modify)
        {
            if (IsEqualOrder(original, modify)) {
                return;
            }
            IOrder torlafenOrder = (original as TORLAFENStrategyOrder).TORLAFENOrder;
            if (torlafenOrder.Commands.Pending == null)
            {
                if (HasFailedCommand(torlafenOrder, CommandType.Modify))
                {
                    WriteLog(original, "Modify declined, because of failed command");
                    return;
                }
                // The modify draft starts from the live order and takes only quantity, type,
                // prices and flags from the new strategy order.
                UIModifyOrderDraft draft = new UIModifyOrderDraft(Client, torlafenOrder)
                {
                    Quantity = modify.Draft.Quantity,
                    Type = modify.Draft.Type,
                    Price = modify.Draft.Price,
                    Price2 = modify.Draft.Price2,
                    Flags = modify.Draft.Flags
                };
                CheckShowOnlyQty(draft);
                Orders.ModifyOrder(draft.ToApiUnsafe());
                // The strategy order is updated as soon as the request is sent, without waiting
                // for the server to accept it.
                original.Modify(modify);
                RegisterOrder(original);
            }
        }

        /// <summary>
        /// Prices are compared with GFTools.EqualDouble rather than ==, while quantity, type and
        /// flags must match exactly.
        /// </summary>
        private bool IsEqualOrder(StrategyOrder original, StrategyOrder modify)
        {
            return modify.Draft.Quantity == original.Draft.Quantity
                && modify.Draft.Type == original.Draft.Type
                && GFTools.EqualDouble(modify.Draft.Price, original.Draft.Price)
                && GFTools.EqualDouble(modify.Draft.Price2, original.Draft.Price2)
                && modify.Draft.Flags == original.Draft.Flags;
        }

        /// <summary>
        /// Expects Runner to be a RealTimeRunner. Example: order "Exit1", strategy "MA", chart "ES
        /// 5m" and entry "Long" produce "CstStgy: Exit1!MA!ES 5m!Entry:Long".
        /// </summary>
        protected string CreateComment(string OrderName, string EntryOrderName)
        {
            var comment = "CstStgy: " + OrderName + "!" + CurrentContextStrategy.Name +
                          "!" + (Runner as RealTimeRunner).SourceChart.ChartName;

            if (!string.IsNullOrEmpty(EntryOrderName))
                comment += "!Entry:" + EntryOrderName;
            return comment;
        }
        
        #endregion

    }

}
