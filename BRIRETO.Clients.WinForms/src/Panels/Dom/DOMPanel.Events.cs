/*
 * Connects the depth-of-market panel to TalriTia login, order, price, position and book events,
 * and turns clicks, drags and wheel motion on DOMList into orders, quantity or price changes,
 * cancels, alerts and Xxx brackets. Book updates are throttled. TalriTia_OnDomChanged rebuilds
 * prices at once only when _DOMUpdateInterval has passed since _lastDOMUpdate; otherwise it sets
 * _DOMNeedsUpdate so Timer_Tick rebuilds later. The same timer drives edge auto-scroll and
 * re-centering. Scale clicks add up in _nextScaleQty, and Application_Idle runs a new
 * ScaleStrategy only after the previous context is Done. actionList_Update recomputes action state
 * and saves the panel bounds on every pass.
 */
using BRIRETO.WinForms.Docking;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Internal.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Api.Values;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Strategy;
using BRIRETO.Clients.WinForms.Classes.Strategy.Exit;
using BRIRETO.Clients.WinForms.Classes.Strategy.Management;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking.ToolStrips;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.PanelAccessibility;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Domain.Liquidation;
using ValuesOrders = BRIRETO.Api.Values.Orders;
using OrderFilledEventArgs = BRIRETO.Api.Orders.OrderFilledEventArgs;
using static System.Text.RegularExpressions.Regex;
using static LanguageExt.Prelude;
using static BRIRETO.Clients.WinForms.Classes.Global.Global;
using static BRIRETO.WinForms.Classes.Resources;
using static BRIRETO.WinForms.Dialogs.Messages.MessageDialog;

namespace BRIRETO.Clients.WinForms.Panels.Dom
{
    [BusinessPanel("Depth of Market",
        CreateViewMethodName = "CreateNewView",
        MultipleMode = MultipleMode.MultipleNoMenu,
        DefaultShowTools = false,
        ActivateInForm = true)]
    [DomEnabledPanel]
    public partial class DOMPanel : BasePanel
    {
        #region State/Variables

        /// <summary>
        /// Returns false without showing a dialog when count is zero, so the cancel handlers do
        /// nothing when there is nothing to cancel. The alert setting is passed by ref, so the
        /// dialog can update the stored flag.
        /// </summary>
        public static bool Confirm(Form owner, int count)
        {
            if (count == 0) return false;
            return MessageDialog.Confirm(owner, ref Global.GlobalConfig.Alerts.CancelOrder,
                Localize("Are you sure you want to cancel {0} orders?", count),
                Localize("Warning!"), true);
        }

        /// <summary>
        /// The cancel clause fills {0} only when cancelWOoonExitAtMkt is true; otherwise {0} is
        /// replaced with an empty string.
        /// </summary>
        public static bool ConfirmExitAtMktandCxl(Form owner, bool cancelWOoonExitAtMkt)
        {
            return MessageDialog.Confirm(owner, ref Global.GlobalConfig.Alerts.ExitAtMkt,
                Localize("Are you sure you want to exit at market{0}?", cancelWOoonExitAtMkt
                    ? Localize(" and cancel working order(s)")
                    : ""),
                Localize("Warning!"), true);
        }

        /// <summary>
        /// Caches formatted strings in _prices, keyed by the integer index DOMList.GetPriceIndex
        /// returns. Each index is formatted once, and later calls reuse the stored string instead
        /// of formatting again.
        /// </summary>
        public string GetPriceString(double price)
        {
            int index = DOMList.GetPriceIndex(price);
            if (!_prices.ContainsKey(index))
                _prices[index] = Global.GlobalConfig.QuoteCustomPriceFormat.PriceToString(Contract, price);
            return _prices[index];
        }

        #endregion State/Variables

        #region Events

        /// <summary>
        /// Order matters here. The timer and options control are set up first, then sections 0 to 4
        /// are shown or hidden, and ApplyOptions runs last, once every section's visibility is set.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            InitTimer();

            domOptionsControl.Initialize(this, Options, Contract, true);

            // The assignment inside the argument sets the menu check and passes the same value on,
            // so the check mark and the section's visibility stay in step.
            ShowOptionsInt(0, actOptions.Checked = Options.OptionsVisible);
            ShowOptionsInt(1, actFlags.Checked = Options.FlagsVisible);
            ShowOptionsInt(2, actStops.Checked = Options.StopsVisible);
            ShowOptionsInt(3, actBrackets.Checked = Options.BracketsVisible);
            // The Xxx section is shown when brackets are either shown or enabled, so enabling them
            // alone still exposes the section.
            ShowOptionsInt(4, actShowXxxBrackets.Checked = Options.XxxShow || Options.XxxEnable);

            ApplyOptions();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // The wheel is forwarded only when the pointer is over DOMList and DOMList does not
            // have focus; when it has focus, the event is left to it.
            if (!DOMList.RectangleToScreen(DOMList.Bounds).Contains(PointToScreen(new Point(e.X, e.Y))) || DOMList.Focused)
                return;
            // A wheel notch reports Delta 120. For example, one notch with three scroll lines
            // gives -120 * 3 / 120 = -3 rows. Integer division means a partial Delta of 30 with
            // three lines gives 0.
            DOMList.Scroll(-e.Delta * SystemInformation.MouseWheelScrollLines / 120, true);
        }

        /// <summary>
        /// Stops enumerating as soon as a second account is seen, so the filtered list is never
        /// fully walked. Returns true for zero or one account.
        /// </summary>
        private bool HasLessThan2Accounts()
        {
            int i = 0;
            foreach (IAccountOrBlock _ in this.AvailableAccountsSeparated)
            {
                i++;
                if (i > 1)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Recomputed on every get. It keeps only accounts whose policy allows DOM and whose asset
        /// class flags include the contract's asset class.
        /// </summary>
        public IEnumerable<IAccountOrBlock> AvailableAccountsSeparated
        {
            get
            {
                return Hub.Accounts.GetAvailableAccountsSeparated((IAccountOrBlock acc) => AssetClassConditions.GetPolicy(acc).DOM && AssetClassConditions.GetAssetClass(acc).HasFlag(AssetClassConditions.GetAssetClass(Contract)));
            }
        }

        /// <summary>
        /// Drops any existing histogram subscription (wantSubscribe is false) before reloading
        /// accounts and the contract.
        /// </summary>
        private void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs __)
        {
            CheckHistogramSubscription(false);
            AfterLoginComplete();
        }

        /// <summary>
        /// Subscribing needs a connection, no current subscription, the histogram option, and a
        /// subscribable contract; the null check on _histSub prevents a second subscription.
        /// Unsubscribing clears the field so a later call can subscribe again.
        /// </summary>
        private void CheckHistogramSubscription(bool wantSubscribe)
        {
            if (wantSubscribe && IsConnected && _histSub == null && Options.ShowVolumeHistogram && IsSubscribable(Contract))
                _histSub = Client.Subscriptions.Histogram.Subscribe(Contract.ID);

            if (!wantSubscribe && _histSub != null)
            {
                _histSub.Unsubscribe();
                _histSub = null;
            }
        }

        private void AfterLoginComplete()
        {
            ReloadAccounts();

            StrategyManager.Instance.ReloadOrders();

            // When the panel is linked to quotes, the current account's spec is saved as the
            // startup account first, so FindAccount finds the same account again after a
            // reconnect.
            if (Account != null && actLinkToQuotes.Checked)
                Options.StartupAccount = Account.Spec;
            Account = Hub.Accounts.FindAccount(Options.StartupAccount);

            CheckAccountAsset();

            // The contract is resolved through a callback, so the steps after SetContract run only
            // once resolution finishes.
            Hub.Lookup.ResolveContract(Options.StartupContract, Options.StartupBaseContract, contract =>
            {
                // The callback can arrive after the panel is closed; returning here avoids
                // touching disposed controls.
                if (IsDisposed)
                    return;
                if (contract == null)
                {
                    // If no startup contract resolves, the hub's selected contract is used if
                    // there is one. Optional turns null into none, so nothing happens when none is
                    // selected. This fallback skips the snapshot, last-price and centering steps
                    // below.
                    Optional(Hub.Instance.SelectedContract.Value).IfSome(c => SetContract(c));
                    return;
                }
                SetContract(contract);
                RaiseSnapshot(Contract);
                ProcessLastPrice(false);
                DOMList.CenterPrice();

                _strategyHost.ReloadStrategies();

                // Prevent overwrite options by default when you open new DOM window
                UpdateStrategyConfig(false);
            });
        }

        /// <summary>
        /// Without a contract the selector is hidden. With two or more accounts, the dropdown is
        /// filled and added to the first tool strip; otherwise it is removed.
        /// </summary>
        private void ReloadAccounts()
        {
            if (Contract == null)
            {
                HideAccountSelector();
                return;
            }
            actSelectAccount.Visible = !HasLessThan2Accounts();
            if (actSelectAccount.Visible)
            {
                actSelectAccount.Cases = null;
                actSelectAccount.Cases = AvailableAccountsSeparated;

                bool dropDownExists = false;

                if (DockContainer != null)
                {
                    // Any ToolDropDownButton already on the first tool strip counts as existing,
                    // so repeated reloads do not add duplicates.
                    foreach (ToolStripItem item in DockContainer.ToolStrips[0].Items)
                        if (item is ToolDropDownButton)
                        {
                            dropDownExists = true;
                            break;
                        }

                    if (!dropDownExists)
                    {
                        var newDD = new ToolDropDownButton { Alignment = ToolStripItemAlignment.Right, DisplayStyle = ToolStripItemDisplayStyle.Text };
                        actionList.SetAction(newDD, "actSelectAccount");
                        // Inserting at index 0 matters: RemoveAccountsDropDown removes only item
                        // 0, and only when it is a ToolDropDownButton.
                        DockContainer.ToolStrips[0].Items.Insert(0, newDD);
                    }
                }
            }
            else RemoveAccountsDropDown();
        }

        private void RemoveAccountsDropDown()
        {
            // Each guard covers an empty state: no container, no tool strips, or an empty first
            // strip.
            if (DockContainer != null && DockContainer.ToolStrips.Count > 0 &&
                DockContainer.ToolStrips[0].Items.Count > 0 &&
                DockContainer.ToolStrips[0].Items[0] is ToolDropDownButton)
                DockContainer.ToolStrips[0].Items.RemoveAt(0);
        }

        /// <summary>
        /// Edge auto-scroll takes priority over centering in the same tick. Each scroll step is
        /// spaced by _scrollInterval, and scrolling resets _lastCenter so the centering timeout
        /// starts again.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (_scroll != 0 && _nextScroll <= DateTime.Now)
            {
                _nextScroll = DateTime.Now + _scrollInterval;
                DOMList.Scroll(_scroll, true);
                _lastCenter = DateTime.Now;
            }
            else if (CenterTimeOut)
            {
                if (DOMList.AutoCenter)
                    DOMList.CenterPrice();
                else DOMList.Scroll(0, false);
                _lastCenter = DateTime.Now;
            }

            // Picks up book changes that arrived inside the throttle window. For example, with a
            // 100 ms interval, a burst of changes causes one immediate rebuild and sets the flag,
            // and the first tick after the window rebuilds once more.
            if (_DOMNeedsUpdate && _lastDOMUpdate < DateTime.Now - _DOMUpdateInterval)
            {
                RebuildPrices();
            }
        }

        /// <summary>
        /// A null result, an unchanged quantity or -1 is ignored. After confirmation, the level is
        /// left with only its first order resized to qty. For example, three orders of 2 with a new
        /// qty of 5: orders two and three are cancelled, and the first goes from 2 to 5.
        /// </summary>
        private void QuantityEditor_OnFinished(int? qty, int originalQty, object tag)
        {
            if (!qty.HasValue || qty == originalQty || qty == -1) // Negative qty can be only by mistake or exploit
                return;
            if (!MessageDialog.Confirm(base.FindForm(), ref Global.GlobalConfig.Alerts.ConfirmationModify,
                Localize("Are you sure you want to modify quantity to {0}?", qty.Value),
                Localize("Warning!"), true))
                return;

            // tag is cast to OrderCell; any other object throws InvalidCastException.
            var cell = (OrderCell)tag;
            if (cell.Count == 0)
                return;

            for (int i = 1; i < cell.Count; i++)
                CancelOrder(cell.Values[i]);

            var order = cell.Values[0];

            // If the first order already has the requested quantity, the extra orders have still
            // been cancelled, but no modify is sent.
            if (order.Quantity == qty)
                return;

            var draft = new UIModifyOrderDraft(Client, order) { Quantity = qty.Value };
            ModifyOrder(draft.ToApiUnsafe());
        }

        private void TalriTia_OnDomChanged(ITalriTia a, DomChangedEventArgs e)
        {
            if (e.Contract.ID != Contract?.ID)
                return;

            // Rebuilds immediately if the interval has passed; otherwise the change is left for
            // Timer_Tick to pick up through _DOMNeedsUpdate.
            if (_lastDOMUpdate < DateTime.Now - _DOMUpdateInterval)
            {
                RebuildPrices();
            }
            else
            {
                _DOMNeedsUpdate = true;
            }
        }

        private void TalriTia_OnOrderFilled(ITalriTia a, OrderFilledEventArgs e)
        {
            UpdateOrder(e.Order);
        }

        private void TalriTia_OnCommandUpdated(ITalriTia a, CommandUpdatedEventArgs e)
        {
            UpdateOrder(e.Order);
            // For a child order, an execution-report command also calls RemoveParentOrder with
            // that order.
            if (e.Order.ParentOrder != null && e.Command.Type == CommandType.ExecutionReport)
                RemoveParentOrder(e.Order);
        }

        private void TalriTia_OnOrderStateChanged(ITalriTia a, OrderStateChangedEventArgs e)
        {
            UpdateOrder(e.Order);
        }

        private void TalriTia_OnPriceChanged(ITalriTia a, PriceChangedEventArgs e)
        {
            // Price events for other contracts are ignored.
            if (e.Contract?.ID != Contract?.ID)
                return;
            ProcessLastPrice(false);
        }

        private void TalriTia_OnAvgPositionChanged(ITalriTia a, PositionChangedEventArgs e)
        {
            // Accepts position changes for the selected account, or for any member of its
            // allocation block. A null block counts as no match through ?? false.
            if (Account == null || (e.Account.ID != Account.Account?.ID && !(Account.AllocationBlock?.Items.ContainsKey(e.Account.ID) ?? false)))
                return;
            if (Contract != null && e.ContractPosition.Contract.ID == Contract.ID)
                UpdatePosition();
        }

        public void OnSnapshot(IContract contract)
        {
            if (contract?.ID == Contract?.ID)
                ProcessLastPrice(false);
        }

        private string DOMList_FormatPrice(double price)
        {
            // Returns an empty string when disconnected or without a contract, so the price column
            // shows blank text.
            return IsConnected && Contract != null ? GetPriceString(price) : string.Empty;
        }

        private void DOMList_OnCellClicked(CellMouseEventArgs e)
        {
            switch (e.Column)
            {
                case DOMColumn.Bid:
                case DOMColumn.Ask:
                    // Left click means buy unless SwitchPriceClickButtons swaps the buttons.
                    bool buy = e.Button == MouseButtons.Left;
                    if (Options.SwitchPriceClickButtons) buy = !buy;
                    // Example: last price is 100 and the user left-clicks Bid at 101. buy is true
                    // and IsShowStopPrice(Bid, 101) is true because 101 >= 100. So nothing is sent
                    // unless the order is an iceberg, MIT is on, or AllowLimitAboveMkt is set.
                    if (!IsIceberg && !InMIT && buy && IsShowStopPrice(e.Column, e.Price) && !Options.AllowLimitAboveMkt) return; // Prevent accidential orders on Stop
                    if (AssetClassConditions.IsTradingEnabledFor(Contract))
                        SendStopLimitOrder(e.Column == DOMColumn.Bid, e.Price, buy);
                    break;
                case DOMColumn.BuyOrder:
                case DOMColumn.SellOrder:
                    // Only the left button opens quantity modification here; other buttons on
                    // order columns do nothing in this handler.
                    if (e.Button == MouseButtons.Left)
                        ModifyOrdersQty(e.Column, e.Y);
                    break;
                case DOMColumn.Center:
                    // A left click with Xxx enabled places a bracket. A right click, or a left
                    // click without Xxx, goes to alerts when they are enabled; AlertClick is told
                    // whether the button was left.
                    if (e.Button == MouseButtons.Left && Options.XxxEnable) PlaceXxxBracket(e.Price);
                    else if (Options.PriceAlertEnable) AlertClick(e.Price, e.Button == MouseButtons.Left);
                    break;
            }
        }

        private void PlaceXxxBracket(double price)
        {
            // Does nothing without a contract, an account or a nonzero quantity. The clicked price
            // and the Xxx options from Options fill the bracket.
            if (Contract == null || Account == null || nudQty.Value == 0) return;
            var xxxBracketStrategy = new XXXBracketStrategy();
            xxxBracketStrategy.Execute(new XXXBracket
            {
                Type = Options.XxxType,
                Qty = (int)nudQty.Value,
                Account = Account,
                Contract = Contract,
                SellFactor = Options.XxxSellFactor,
                BuyFactor = Options.XxxBuyFactor,
                TargetStopLossFactor = Options.XxxTargetStopLoss,
                TargetProfitFactor = Options.XxxTargetProfit,
                StopLimitFactor = Options.XxxStopLimitFactor,
                Price = price,
                IsMainFactorExactPrice = Options.XxxPriceType == BracketPriceType.ExactPrice,
                CancelRelatedTime = Options.XxxCancelRelatedTime
            });
        }

        private void DOMList_OnCellDragged(CellMouseEventArgs e)
        {
            // Passes the price from the drag event to ModifyOrdersPrice.
            ModifyOrdersPrice(e.Price);
        }

        private void UpdateToolTip(DOMColumn col, double price)
        {
            // The tip is built only when hints are on and trading is enabled; otherwise it stays
            // empty, which clears the shown tooltip once the change check below passes.
            string tip = "";

            if (Options.ShowHint && AssetClassConditions.IsTradingEnabledFor(Contract))
            {
                if (col == DOMColumn.Bid || col == DOMColumn.Ask)
                {
                    string oco = "";
                    string trailing = "";
                    string stopLimitPrice = "";
                    string stopPrefix = Localize(Options.SwitchPriceClickButtons ? "Left Click: " : "Right Click: ");
                    string limitPrefix = Localize(!Options.SwitchPriceClickButtons ? "Left Click: " : "Right Click: ");
                    if (InOCO)
                        oco = "OCO ";
                    // OSO replaces OCO when both modes are on.
                    if (InOSO)
                        oco = "OSO ";
                    if (InTrailingStop) trailing = "TRAILING ";
                    string quantityMode;
                    bool showLimit = true;
                    // An iceberg takes priority over MIT. For a plain limit, the limit line is
                    // shown on the stop side only with OCO/OSO or AllowLimitAboveMkt, which
                    // matches the click guard in DOMList_OnCellClicked.
                    if (IsIceberg)
                        quantityMode = "ICEBERG:" + Options.DripQty;
                    else if (InMIT)
                        quantityMode = "MIT";
                    else
                    {
                        quantityMode = "LIMIT";
                        showLimit = !string.IsNullOrEmpty(oco) || Options.AllowLimitAboveMkt;
                    }
                    if (Options.STPLMT)
                        stopLimitPrice = " LIMIT";

                    string limitTip = limitPrefix + oco + quantityMode;
                    // On the stop side both lines can appear; elsewhere only the limit line is
                    // shown.
                    if (IsShowStopPrice(col, price))
                    {
                        if (showLimit)
                            tip += limitTip + Environment.NewLine;
                        tip += stopPrefix + oco + trailing + "STOP" + stopLimitPrice;
                    }
                    else
                        tip = limitTip;

                    if (Contract != null && Account != null)
                    {
                        IPositionWrapper position = Account.AvgPositions.GetPosition(Contract.PositionContract);
                        // Exit P/L is shown only on the side that would close the position: Ask
                        // for a long position, Bid for a short one.
                        if (position != null && ((position.Net.Volume > 0 && col == DOMColumn.Ask) || (position.Net.Volume < 0 && col == DOMColumn.Bid)))
                        {
                            // Example: short 5 (Volume -5) with an entry qty of 3 gives min(5, 3)
                            // = 3. At price 99, average 100 and contract size 50, P/L is 3 * (99 -
                            // 100) * 50 * (-1) = 150.
                            int qty = Math.Min(Math.Abs(position.Net.Volume), (int)nudQty.Value);
                            if (qty > 0)
                            {
                                double pnl = qty * (price - position.Net.Price) * Contract.ContractSize * Math.Sign(position.Net.Volume);
                                // Without CurrencyPnL, the value is converted by the ratio of
                                // contract-currency to base-currency prices, and open commissions
                                // are subtracted.
                                if (!Options.CurrencyPnL)
                                    pnl = pnl * Contract.Currency.CurrentPrice / Account.BaseCurrency.CurrentPrice - position.OpenCommissions;
                                tip += Localize("\n\nExit P/L: ") + (Options.CurrencyPnL && !Contract.Currency.IsDefault ? pnl.ToString("#,0.00") + " " + Contract.Currency.Name : MoneyToString(pnl));
                            }
                            else
                                tip += Localize("\n\nExit P/L: enter order qty");
                        }
                    }
                }
                else if (col == DOMColumn.BuyOrder || col == DOMColumn.SellOrder)
                {
                    // A hint appears only when a cell is under the pointer;
                    // DOMList_OnCellMouseMove sets CurrentObject.
                    if (DOMList.CurrentObject != null)
                        tip = Localize("Left Click: Modify Qty\nRight Click: Cancel\nDrag: Modify Price");
                }
                else if (col == DOMColumn.Center)
                {
                    // An existing alert at this price offers modify or remove; with no alert, the
                    // options are to create one.
                    if (GlobalPriceAlerts.Find(Contract, price) != null)
                    {
                        if (Options.XxxEnable)
                        {
                            tip = Localize("Left Click: Place Breakout Bracket");
                            if (Options.PriceAlertEnable)
                                tip += Localize("\nRight Click: Remove Alert");
                        }
                        else if (Options.PriceAlertEnable)
                        {
                            tip = Localize("Left Click: Modify Alert");
                            tip += Localize("\nRight Click: Remove Alert");
                        }
                    }
                    else
                    {
                        if (Options.XxxEnable)
                        {
                            tip = Localize("Left Click: Place Breakout Bracket");
                            if (Options.PriceAlertEnable)
                                tip += Localize("\nRight Click: Create Alert");
                        }
                        else if (Options.PriceAlertEnable)
                        {
                            tip = Localize("Left Click: Create Alert");
                        }
                    }
                }
                else if (col == DOMColumn.Histogram && !Options.ShowVolumeHistogramNumbers && Contract.Histogram != null)
                {
                    // Volume hints are shown only when the histogram column does not already draw
                    // numbers.
                    tip = Localize("Volume: {0}", Contract.Histogram.GetVolumeAtPrice((float)price));
                }
            }
            // if both price & tip not changed, no need to update
            if (price != _oldPrice || tip != _oldTooltip)
            {
                // Updating only on a change stops repeated moves over the same row from resetting
                // the tooltip.
                DOMList.ToolTip.SetToolTip(DOMList, tip);
                _oldTooltip = tip;
                _oldPrice = price;
            }
        }

        bool IsIceberg
        {
            // The quantity must be strictly greater than DripQty. With DripQty 2 and qty 2, the
            // order is not an iceberg.
            get { return Options.Iceberg && nudQty.Value > Options.DripQty; }
        }

        bool IsShowStopPrice(DOMColumn col, double price)
        {
            // Bid prices at or above the last price, and Ask prices at or below it, are stop
            // prices. _OSO makes every Bid or Ask price a stop price, and other columns never are.
            return (col == DOMColumn.Bid && ((price >= DOMList.LastPrice) || _OSO)) || (col == DOMColumn.Ask && ((price <= DOMList.LastPrice) || _OSO));
        }

        /// <summary>
        /// Uses the same closing P/L formula as the tooltip, limited to min(position, qty). It
        /// returns empty without a contract, an account or a position, when qty &lt;= 0, or when
        /// flat. The zero-size checks below also return empty rather than divide.
        /// </summary>
        private string GetFormattedPrePnL(double price)
        {
            if (Contract == null || Account == null)
                return string.Empty;
            var avgPosition = Account.AvgPositions.GetPosition(Contract.PositionContract);
            if (avgPosition == null)
                return string.Empty;
            var qty = (int)nudQty.Value;
            if (qty <= 0)
                return string.Empty;
            var currentPosition = Math.Abs(avgPosition.Net.Volume);
            switch (currentPosition)
            {
                case 0:
                    return string.Empty;
            }
            // The sign follows the position. A long position gains when price is above the
            // average, and a short one gains when price is below it.
            double pnl = Math.Min(currentPosition, qty) * (price - avgPosition.Net.Price) * Contract.ContractSize * Math.Sign(avgPosition.Net.Volume);
            if (!Options.CurrencyPnL)
                pnl = pnl * Contract.Currency.CurrentPrice / Account.BaseCurrency.CurrentPrice - avgPosition.OpenCommissions;
            switch (Options.PnLShowMode)
            {
                case PnLShowMode.Points:
                    if (Math.Abs(Contract.ContractSize) < double.Epsilon)
                        return string.Empty;
                    // Points and ticks divide the P/L after any currency conversion and commission
                    // subtraction above.
                    var pnLPoints = pnl / Contract.ContractSize;
                    return Contract.PriceToString(pnLPoints);
                case PnLShowMode.Ticks:
                    if (Math.Abs(avgPosition.ContractSize) < double.Epsilon || Math.Abs(Contract.TickSize) < double.Epsilon)
                        return string.Empty;
                    // Example: P/L 150, contract size 50 and tick size 0.25 give 150 / 50 = 3
                    // points and 3 / 0.25 = 12 ticks, rounded to the nearest tick.
                    double pnLTicks = Math.Round(pnl / Contract.ContractSize / Contract.TickSize);
                    return ((int)pnLTicks).ToString();
                default:
                    return !Options.CurrencyPnL || Contract.Currency.IsDefault ? MoneyToString(pnl) : pnl.ToString("#,0.00") + " " + Contract.Currency.Name;
            }
        }

        private void DOMList_OnCellMouseMove(CellMouseEventArgs e)
        {
            // Update cursor line
            if ((e.Column == DOMColumn.BuyOrder || e.Column == DOMColumn.SellOrder) && e.Cell != null)
                DOMList.CurrentObject = (OrderCell)e.Cell;

            UpdateToolTip(e.Column, e.Price);

            // Update cells marking while moving with left mouse button pressed to auto scroll up/down near the edges of the DOM
            if (!DOMList.Dragging && !DOMList.Selecting) return;
            // While dragging or selecting, the pointer above TopPrice asks for scrolling up (-1),
            // below BottomPrice for scrolling down (1), and otherwise for no scrolling.
            if (e.Price > DOMList.TopPrice)
            {
                Scroll = -1;
                return;
            }
            if (e.Price < DOMList.BottomPrice)
            {
                Scroll = 1;
                return;
            }
            // Resetting to zero inside the visible range stops auto-scroll as soon as the pointer
            // returns.
            Scroll = 0;
        }

        private void DOMList_OnCellMouseUp(CellMouseEventArgs e)
        {
            // stop scrolling when mouse up
            Scroll = 0;
        }

        private void DOMList_OnCellSelecting(CellMouseEventArgs e)
        {
            // Each cell crossed while selecting is cast to OrderCell and added to the selection.
            DOMList.AddToSelection((OrderCell)e.Cell);
        }

        private void DOMList_OnCellsMarked(CellMouseEventArgs e)
        {
            // When marking finishes, the parameterless CancelOrders overload runs.
            CancelOrders();
        }

        #endregion Events

        #region Methods

        private void ChangePosition(bool reverse)
        {
            // Working orders are cancelled through actCancelAll_Click, so its confirmation prompt
            // applies. The exit order buys back a short (CurPos < 0) and sells a long.
            if (IsFlat) return;
            if (Options.CancelWOonExitAll && !reverse || Options.CancelWOonReverse && reverse)
                actCancelAll_Click(null, null);
            SendExitOrder(CurPos < 0, Math.Abs(CurPos));
            // Reversing sends a second market order on the same side and with the size taken from
            // CurPos. For example, long 4 becomes a sell of 4 to exit and another sell of 4.
            if (reverse)
                SendMarketOrder(CurPos < 0, Math.Abs(CurPos), true, false);
        }

        private bool HasWorkingOrders()
        {
            return DOMList.LeftOrders.Count + DOMList.RightOrders.Count > 0;
        }

        #endregion Methods

        #region Action Handlers

        /// <summary>
        /// Does nothing when flat with no working orders. AvgNullPositionWrapper stands in for a
        /// missing position, so the exit strategy can still cancel working orders.
        /// </summary>
        private void actExit_Click(object sender, EventArgs e)
        {
            if (Contract == null || Account == null) return;

            if (IsFlat && !HasWorkingOrders()) return;

            if (!ConfirmExitAtMktandCxl(base.FindForm(), Options.CancelWOonExitAll))
                return;

            IPositionWrapper position = Account.AvgPositions.GetPosition(Contract.PositionContract) ?? new AvgNullPositionWrapper(Account, Contract);
            new BasicExitStrategyEx(Options.CancelWOonExitAll).Execute(new StrategyContext(), position);
        }

        private void actReverse_Click(object sender, EventArgs e)
        {
            ChangePosition(true);
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            // Trading actions need a connection and trading enabled for the contract. Cancel
            // actions need only a connection and orders on the relevant side.
            bool isConnected = IsConnected;
            bool tradingEnabled = isConnected && AssetClassConditions.IsTradingEnabledFor(Contract);

            DOMList.Enabled = isConnected;

            // actions
            actCancelAll.Enabled = isConnected && Enabled && DOMList.LeftOrders.Count + DOMList.RightOrders.Count > 0;
            actCancelBids.Enabled = isConnected && Enabled && DOMList.LeftOrders.Count > 0;
            actCancelOffers.Enabled = isConnected && Enabled && DOMList.RightOrders.Count > 0;

            actBuyMKT.Enabled = actSellMKT.Enabled = tradingEnabled && Enabled && nudQty.Value > 0 && SendOrder != null;
            actExit.Enabled = tradingEnabled && Enabled && (!IsFlat || HasWorkingOrders());
            actReverse.Enabled = tradingEnabled && Enabled && !IsFlat;
            // Bid/ask buttons need everything the market buttons need plus a current price.
            actBuyBid.Enabled = actSellAsk.Enabled = actBuyMKT.Enabled && Contract?.CurrentPrice != null;

            // Both shows the market and bid/ask groups; Mkt shows only the market buttons, and
            // BidAsk shows only the bid/ask buttons.
            actBuyMKT.Visible = actSellMKT.Visible = (Options.BuySellButtonsShowStyle == BuySellButtonsShowStyle.Both || Options.BuySellButtonsShowStyle == BuySellButtonsShowStyle.Mkt) && Options.BuySellButtonsShowStyle != BuySellButtonsShowStyle.None;
            actBuyBid.Visible = actSellAsk.Visible = (Options.BuySellButtonsShowStyle == BuySellButtonsShowStyle.Both || Options.BuySellButtonsShowStyle == BuySellButtonsShowStyle.BidAsk) && Options.BuySellButtonsShowStyle != BuySellButtonsShowStyle.None;

            actSwitch.Enabled = Enabled;
            actGoToLast.Enabled = Contract?.CurrentPrice != null && Contract.CurrentPrice.LastPrice != 0;
            // Scaling out is enabled only when the scale quantity does not exceed the absolute
            // position.
            actScaleOut.Enabled = DOMList.Enabled && Options.ScaleOut && nudScaleQty.Value > 0 && !IsFlat && nudScaleQty.Value <= Math.Abs(CurPos);
            actScaleIn.Enabled = DOMList.Enabled && Options.ScaleIn && nudScaleQty.Value > 0 && !IsFlat;

            // Called on every update pass, so Options.Bounds follows moves and resizes without a
            // separate event.
            SaveBounds();

            // Account select
            if (actSelectAccount.Visible)
            {
                // Shows the account's display name, "<Account>" when there is no startup account,
                // or the startup spec itself.
                if (Account != null)
                    actSelectAccount.Text = Account.DisplayName ?? "";
                else
                    actSelectAccount.Text = Options.StartupAccount == string.Empty ? "<Account>" : Options.StartupAccount;
            }

            // Other
            actChart.Enabled = ChartStub.ChartsEnabled && Contract != null && Singleton<ContractUpdatableFilter>.Instance.Test(Contract);
            actStrategy.Enabled = _account != null && Contract != null && _strategyHost.StrategyEnabled;
            
            // Keeps the pin check and image in step when TopMost is changed from elsewhere.
            if (ParentForm != null && actOnTop.Checked != ParentForm.TopMost)
            {
                actOnTop.Checked = ParentForm.TopMost;
                actOnTop.Image = actOnTop.Checked ? Properties.Resources.Push_Pin_and_Note : Properties.Resources.Push_Pin;
            }

            actPosTask.Enabled = actChart.Enabled;

            // Options menu
            actLinkToQuotes.Checked = LinkToQuotes;

            actFlags.Checked = Options.FlagsVisible;
            actStops.Checked = Options.StopsVisible;
            actBrackets.Checked = Options.BracketsVisible;
            // This check follows XxxShow alone, while OnLoad also counted XxxEnable.
            actShowXxxBrackets.Checked = Options.XxxShow;
        }

        private void SaveBounds()
        {
            // Skips saving while the parent DockForm is hidden, minimized or maximized, so only
            // normal-state bounds are stored. Bounds are converted to screen coordinates when a
            // parent exists.
            if (DockContainer == null)
                return;
            var form = DockContainer.Parent as DockForm;
            if (form != null && (!form.Visible || form.WindowState != FormWindowState.Normal))
                return;
            Options.Bounds = DockContainer.Parent?.RectangleToScreen(DockContainer.Bounds) ?? DockContainer.Bounds;
        }

        private void Scale(bool scaleout)
        {
            // Clicks add up with a sign: scale out subtracts and scale in adds. For example, two
            // scale-out clicks of 2 and one scale-in click of 2 leave -2.
            _nextScaleQty += (scaleout ? -1 : 1) * (int)nudScaleQty.Value;
        }

        private void Application_Idle(object sender, EventArgs e)
        {
            if (!IsConnected || Account == null || Contract == null)
                return;

            // A finished context is cleared so the next pending scale can start; an unfinished one
            // makes new clicks wait and keep adding up.
            if (_lastContext != null && _lastContext.Done)
                _lastContext = null;

            if (_lastContext == null && _nextScaleQty != 0)
            {
                var scaleout = _nextScaleQty < 0;
                var qty = _nextScaleQty;
                // The pending amount is taken in full and reset before executing. For example, -2
                // runs a scale-out of 2 using the ScaleOut stop and limit options.
                _nextScaleQty = 0;
                _lastContext = new ScaleStrategy().Execute(Account, Contract, Math.Abs(qty), scaleout, scaleout ? Options.ScaleOut_Stop : Options.ScaleIn_Stop, scaleout ? Options.ScaleOut_Limit : Options.ScaleIn_Limit);
            }
        }

        private void pnlDOM_Layout(object sender, LayoutEventArgs e)
        {
            // Resize rows & headers whenever DOM panel OnLayout() event is happend. The only OnLayout() event could not fire automatically after panel resize will happen is white spaces appear on the right bottom coner of the panel.
            // That unexpected situation happend when we resize the panel and then called BasePanel.OnPanelTableChange(), that is using DockContainer.SelectedPanel.
            // So when DOM resizes immediately after DockContainer parent panel resize, OnLayout is not invoked (Because DOM is subpanel of parent panel and both of them are docking control).
            // This kind of situation can be fixed by DOM.Layout() call (It also calls parent chain OnLayount)
            DOMList.ApplyOptions();
            // Headers are resized after the rows have applied their options, so both use the same
            // layout.
            ResizeHeaders();
        }

        private void actCancelBids_Click(object sender, EventArgs e)
        {
            // Confirm returns false for zero orders, so nothing is cancelled and no dialog is
            // shown.
            if (!Confirm(base.FindForm(), GetOrderCount(DOMList.LeftOrders)))
                return;

            CancelOrders(DOMList.LeftOrders);
        }

        private void actCancelOffers_Click(object sender, EventArgs e)
        {
            if (!Confirm(base.FindForm(), GetOrderCount(DOMList.RightOrders)))
                return;

            CancelOrders(DOMList.RightOrders);
        }

        private void actCancelAll_Click(object sender, EventArgs e)
        {
            // One prompt covers the total of both sides, then bids and offers are cancelled in
            // turn.
            if (!Confirm(base.FindForm(), GetOrderCount(DOMList.LeftOrders) + GetOrderCount(DOMList.RightOrders)))
                return;

            CancelOrders(DOMList.LeftOrders);
            CancelOrders(DOMList.RightOrders);
        }

        private void actBuyMKT_Click(object sender, EventArgs e)
        {
            // Sends a market buy for the entry quantity.
            SendMarketOrder(true, (int)nudQty.Value, false, true);
        }

        private void actSellMKT_Click(object sender, EventArgs e)
        {
            SendMarketOrder(false, (int)nudQty.Value, false, true);
        }

        private void actGoToLast_Click(object sender, EventArgs e)
        {
            // Refreshes the last price before centering so the view centers on the current value,
            // then requests a snapshot.
            ProcessLastPrice(false);
            DOMList.CenterPrice();
            RaiseSnapshot(Contract);
        }

        #endregion Action Handlers
    }
}
