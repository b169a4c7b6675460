/*
 * Shows one row per contract position and turns clicks on the Net Pos, TakeProfit and StopLoss
 * cells into orders. A left click opens an in-place editor shared by the list view, and a right
 * click opens a pop-up editor placed at the click point. Both paths end in QuantityEditor_Finished
 * or PriceEditorFinished. A quantity change becomes a market order, sent either through the
 * selected custom strategy or with optional bracket legs. A price change shifts the existing exit
 * orders by the edited offset and creates a new exit order for any quantity they leave uncovered.
 * The action handlers work on the single selected row and rely on actionList_Update to disable
 * them when nothing is selected.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Strategy;
using BRIRETO.Clients.WinForms.Classes.Strategy.Exit;
using BRIRETO.Clients.WinForms.Classes.Strategy.Management;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.Dialogs.TaskManager;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.Domain.OrderStrategies.OrderActions;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Filtering;
using BRIRETO.Filtering.FilterDescriptions;
using LanguageExt;

namespace BRIRETO.Clients.Trader.Panels.TradeConsole
{
    [BusinessPanel("Trade Console", MultipleMode = MultipleMode.Single)]
    public partial class TradeConsolePanel : QuickViewPanel<TradeConsoleExtListView>
    {
        #region Fields
        /// <summary>
        /// Shared by the TakeProfit and StopLoss columns; between ModifyPrice and
        /// ListViewEditorHidden its Tag carries an EditExitLevel, so only one price edit can be
        /// open at a time.
        /// </summary>
        private readonly PriceEditBox _priceEditor = new PriceEditBox();
        /// <summary>
        /// Shared in-place editor for the Net Pos column; ListViewEditorHidden reads its Value
        /// after the edit closes.
        /// </summary>
        private readonly KiloNumberEditor _quantityEditor = new KiloNumberEditor();
        /// <summary>
        /// Bound to actStrategy in the constructor; supplies the custom strategy, its quantity step
        /// and the strategy list reloaded on show and after login.
        /// </summary>
        private readonly StrategyUIHost _strategyHost = new StrategyUIHost();
        #endregion

        #region Constructor, Dispose
        /// <summary>
        /// InitializeComponent must run first because it creates the actions, and the handlers and
        /// images below are attached to them.
        /// </summary>
        public TradeConsolePanel()
        {
            InitializeComponent();
            AssignActionImages();
            ListView.MouseClick += OnClick;
            _strategyHost.AssignAction(actStrategy);
            ListView.EditorHidden += ListViewEditorHidden;
            ListView.EditorShown += ListViewEditorShown;
            ListView.AssignEditor("Net Pos", _quantityEditor);
            ListView.AssignEditor("TakeProfit", _priceEditor);
            ListView.AssignEditor("StopLoss", _priceEditor);
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Returns the symbol list kept by the list model, which is what gets saved; loading never
        /// assigns through this property.
        /// </summary>
        [XmlSerializable]
        public List<string> StoredContracts
        {
            get { return ListView.List.Symbols; }

            set
            {
                // nothing
            }
        }

        /// <summary>
        /// The options object lives in the list model, so the panel and the list see the same
        /// instance; every order and editor path below reads from it.
        /// </summary>
        [XmlSerializable]
        public TradeConsoleOptions Options
        {
            get { return ListView.List.Options; }
            set { ListView.List.Options = value; }
        }
        #endregion

        #region Private Properties
        private IGFAdminClient Client => Global.Client;

        /// <summary>
        /// True only when the strategy action is both checked and enabled and a strategy with a
        /// positive quantity is chosen; a null strategy makes the lifted comparison false.
        /// </summary>
        private bool InStrategy => actStrategy.Checked && actStrategy.Enabled && _strategyHost.CustomStrategy?.Quantity > 0;
        #endregion

        #region Private Methods
        /// <summary>
        /// Images come from the resources and are assigned after the designer code has run.
        /// </summary>
        private void AssignActionImages()
        {
            actAdd.Image = Resources.Add;
            actRemove.Image = Resources.Remove;
            actRollBackward.Image = Resources.RollBackward;
            actRollForward.Image = Resources.RollForward;
            actSettings.Image = Resources.Config;
            actDOM.Image = Resources.DOM;
            actChart.Image = Resources.Chart_Dot;
            actStrategy.Image = Resources.Thumbs_Up;
        }

        /// <summary>
        /// Subscribes to login completion on every show and unsubscribes in OnHide, so a hidden
        /// panel does not reload strategies. If the connection is already up, the list is loaded at
        /// once instead of waiting for the next login.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            _strategyHost.ReloadStrategies();
            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            if (Client.Connection.Aggregate.IsConnected)
            {
                ListView.List.EnsureLoaded();
            }
        }

        protected override void OnHide()
        {
            Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            base.OnHide();
        }

        /// <summary>
        /// Strategies can depend on the session, so they are reloaded after each login.
        /// </summary>
        private void TalriTia_OnLoginCompleted(ITalriTia sender, LoginCompleteEventArgs __)
        {
            _strategyHost.ReloadStrategies();
        }

        /// <summary>
        /// Opens a quantity editor bounded by ±MaxOrderQty and stepped by the account minimum, or
        /// by the strategy quantity while InStrategy holds.
        /// </summary>
        private void ModifyPosition(PositionState state, Point editorLocation, bool inPlace)
        {
            // The range is symmetric, so a long position can be edited through zero to a short
            // one. Example: with a max of 100, the values run from -100 to 100.
            int maxQty = Hub.Instance.MaxOrderQty;
            int minQty = -Hub.Instance.MaxOrderQty;
            var position = state.Position;
            int stepQty = position.Account.MinQty;

            if (InStrategy)
            {
                stepQty = _strategyHost.StrategyQty;
            }
            // In-place editing only sets up the shared editor; the order is sent later from
            // ListViewEditorHidden.
            if (inPlace)
            {
                _quantityEditor.Minimum = minQty;
                _quantityEditor.Maximum = maxQty;
                _quantityEditor.Value = position.Net.Volume;
                _quantityEditor.Increment = stepQty;
                ListView.ShowEditor();
            }
            else
            {

                // The pop-up editor reports back through QuantityEditor_Finished, with the
                // original volume and the row state.
                DOMQty domQty = new DOMQty(position.Net.Volume, state, stepQty, maxQty, minQty);
                domQty.Finished += QuantityEditor_Finished;
                AdjustEditor(domQty, editorLocation);
                domQty.Run();
            }
        }
        /// <summary>
        /// Converts the stored exit offset into the unit chosen by Options.ExitLevel, sets limits
        /// and step, and opens an editor. A flat position has no exit level to edit, so nothing
        /// opens.
        /// </summary>
        private void ModifyPrice(PositionState state, Point editorLocation, bool takeProfit, bool inPlace)
        {
            var position = state.Position;
            if (APITools.IsFlat(position))
            {
                return;
            }
            double price = takeProfit ? state.TakeProfit.Price : state.StopLoss.Price;
            // A missing level, given as NaN or infinity, is edited as a zero offset.
            if (double.IsInfinity(price) || double.IsNaN(price))
            {
                price = 0;
            }
            double step = position.Contract.TickSize;
            switch (Options.ExitLevel)
            {
                // Price mode shows an absolute price: the offset is added to the last trade price,
                // or to the net entry price when there is no last price. Example: an offset of 2
                // with a last price of 100 shows 102.
                case ExitLevelDisplayStyle.Price:
                    var basePrice = position.Contract.CurrentPrice?.LastPrice ?? 0;
                    price += basePrice != 0 ? basePrice : position.Net.Price;
                    break;
                // Ticks mode counts whole ticks. Example: an offset of 0.5 with a tick of 0.25
                // gives 2, and the step becomes 1.
                case ExitLevelDisplayStyle.Ticks:
                    price = price / step;
                    step = 1;
                    break;
                // PnL mode scales by contract size times volume. Example: an offset of 0.5, a size
                // of 50 and a volume of 2 give 50, and the step is 0.25 × 100 = 25.
                case ExitLevelDisplayStyle.PnL:
                    price = price * position.ContractSize * position.Net.Volume;
                    step = step * Math.Abs(position.ContractSize * position.Net.Volume);
                    break;
            }
            double minPrice = double.MinValue;
            double maxPrice = double.MaxValue;
            // In the relative modes a take-profit cannot go below zero and a stop-loss cannot go
            // above zero. Price mode is left unbounded.
            if (Options.ExitLevel != ExitLevelDisplayStyle.Price)
            {
                if (takeProfit)
                {
                    minPrice = 0;
                }
                else
                {
                    maxPrice = 0;
                }
            }
            if (inPlace)
            {
                _priceEditor.MinValue = minPrice;
                _priceEditor.MaxValue = maxPrice;
                _priceEditor.setParameters(position.Contract.PriceFormat, position.Contract.PriceMultiplier, step, price);
                // The original displayed value goes into the tag so that ListViewEditorHidden can
                // compute the edited offset when the editor closes.
                _priceEditor.Tag = new EditExitLevel(state, takeProfit, price);

                ListView.ShowEditor();
            }
            else
            {
                // Here the original value is passed to the pop-up directly, so the tag carries no
                // OriginalPrice.
                PriceEditor priceEditor = new PriceEditor(price, 0, false, new EditExitLevel(state, takeProfit), step, position.Contract)
                {
                    MinValue = minPrice,
                    MaxValue = maxPrice
                };
                priceEditor.Finished += PriceEditorFinished;
                AdjustEditor(priceEditor, editorLocation);
                priceEditor.Run();
            }
        }
        /// <summary>
        /// A left click edits in place and a right click opens a pop-up. Other buttons, clicks
        /// without a selection, and clicks outside an editable column are ignored.
        /// </summary>
        private void OnClick(object sender, MouseEventArgs e)
        {
            var state = ListView.SelectedObject;
            string columnName = ListView.GetEditableColumnAt(e.Location);
            if (state == null || columnName == null)
            {
                return;
            }
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                bool inPlace = e.Button == MouseButtons.Left;
                if (columnName == "Net Pos")
                {
                    ModifyPosition(state, e.Location, inPlace);
                }
                else if (columnName == "StopLoss" || columnName == "TakeProfit")
                {
                    ModifyPrice(state, e.Location, columnName == "TakeProfit", inPlace);
                }
            }
        }

        /// <summary>
        /// Copies the host form's TopMost setting so the editor is not hidden behind a top-most
        /// host. It converts the click point to screen coordinates, centres the editor vertically
        /// on it, then pulls the bounds back onto the screen.
        /// </summary>
        private void AdjustEditor(Form editorForm, Point location)
        {
            editorForm.TopMost = FindForm().TopMost;

            var desktopLocation = PointToScreen(location);
            editorForm.SetDesktopLocation(desktopLocation.X, desktopLocation.Y - editorForm.Height / 2);
            editorForm.Bounds = BRIRETO.WinForms.Classes.Tools.FitToScreen(editorForm.Bounds);
        }

        /// <summary>
        /// Builds the market order for the quantity change; delta &gt; 0 buys and delta &lt; 0
        /// sells, for |delta| contracts.
        /// </summary>
        private UINewOrderDraft CreateBracketMainOrderDraft(PositionState state, int delta)
        {
            var newOrderDraft = CreateDraft(state.Position, delta);
            newOrderDraft.Side = APITools.GetSide(delta > 0);
            newOrderDraft.Type = OrderType.Market;
            return newOrderDraft;
        }

        /// <summary>
        /// Builds the take-profit leg on the opposite side for the same |delta|, offset from
        /// cur_price. It returns null when there is no price, so the leg is skipped. An incomplete
        /// or missing level falls back to DefaultTakeProfit ticks.
        /// </summary>
        private UINewOrderDraft CreateBracketLimitOrder(PositionState state, int delta, double cur_price)
        {
            if (GFTools.EqualDouble(cur_price, 0)) return null;
            var take_profit = CreateDraft(state.Position, -delta);
            SetLimitOrderType(take_profit);
            double take_profit_offset = state.TakeProfit.Price;
            if (double.IsNaN(take_profit_offset) || double.IsInfinity(take_profit_offset) || !state.TakeProfit.Full)
            {
                take_profit_offset = Options.DefaultTakeProfit * state.Position.Contract.TickSize;
            }

            // A sell leg sits above the price and a buy leg below it. Example: a buy of 2 at 100
            // with a tick of 0.25 and a default of 8 gives a sell at 100 + 2 = 102.
            take_profit.Price = cur_price + (take_profit.Side == OrderSide.Sell ? 1 : -1) * take_profit_offset;
            return take_profit;
        }

        private UINewOrderDraft CreateBracketStopOrder(PositionState state, int delta, double cur_price)
        {
            if (GFTools.EqualDouble(cur_price, 0)) return null;
            var stopLoss = CreateDraft(state.Position, -delta);
            SetStopOrderType(stopLoss, cur_price);
            double stopLossValue = state.StopLoss.Price;
            if (double.IsNaN(stopLossValue) || double.IsInfinity(stopLossValue) || !state.StopLoss.Full)
            {
                // The default is negated because stop-loss offsets are kept as non-positive
                // values, matching the ≤ 0 limit used in ModifyPrice.
                stopLossValue = -Options.DefaultStopLoss * state.Position.Contract.TickSize;
            }

            // Example: a buy at 100, a tick of 0.25 and a default of 8 give an offset of -2, so
            // the sell stop is placed at 100 + (-2) = 98.
            stopLoss.Price = cur_price + (stopLoss.Side == OrderSide.Sell ? 1 : -1) * stopLossValue;
            return stopLoss;
        }

        /// <summary>
        /// Adds only the legs enabled by the AutoBracketLegs flags. Legs that could not be priced
        /// are left out, so the list may come back empty.
        /// </summary>
        private void AssignBracketLegs(PositionState state, int delta, double cur_price, List<UINewOrderDraft> linked)
        {
            if ((Options.AutoBracketLegs & BracketLegs.Limit) != 0)
            {
                var take_profit = CreateBracketLimitOrder(state, delta, cur_price);
                if (take_profit != null) linked.Add(take_profit);
            }

            if ((Options.AutoBracketLegs & BracketLegs.Stop) != 0)
            {
                var stopLoss = CreateBracketStopOrder(state, delta, cur_price);
                if (stopLoss != null) linked.Add(stopLoss);
            }
        }
        /// <summary>
        /// For editable columns the cell text is not copied into the editor, which keeps the value,
        /// limits and step set up by ModifyPosition or ModifyPrice.
        /// </summary>
        private void ListViewEditorShown(ListViewItem listItem, int columnIndex, Control editor, ref bool showEditor, ref bool useTextFromSubItem)
        {
            string columnName = ListView.ColumnView.Columns[columnIndex].Title;
            if (TradeConsoleExtListView.EditableColumns.Contains(columnName))
            {
                useTextFromSubItem = false;
            }
        }

        /// <summary>
        /// Runs when an in-place editor closes and forwards the result to the same callback the
        /// pop-up editors use.
        /// </summary>
        private void ListViewEditorHidden(ListViewItem listItem, int columnIndex, Control editor)
        {
            // multi-selection is not allowed
            var state = ListView.List[listItem.Index];
            // Example: if the volume is unchanged, Qty equals OriginalQty and
            // QuantityEditor_Finished sends nothing.
            string columnName = ListView.ColumnView.Columns[columnIndex].Title;
            if (columnName == "Net Pos")
            {
                QuantityEditor_Finished(
                    (int)_quantityEditor.Value
                    , state.Position.Net.Volume
                    , state
                );
            }
            else if (columnName == "TakeProfit" || columnName == "StopLoss")
            {
                EditExitLevel editedObject = (EditExitLevel)_priceEditor.Tag;

                PriceEditorFinished(
                    _priceEditor.Price
                    , editedObject.OriginalPrice.Value
                    , null
                    , 0
                    , _priceEditor.Tag
                );

                // Clearing the tag ends the edit session, so a later edit starts with fresh state.
                _priceEditor.Tag = null;
            }
        }

        /// <summary>
        /// This callback is triggered when position quantity is edited
        /// </summary>
        private void QuantityEditor_Finished(int? Qty, int OriginalQty, object Tag)
        {
            // Both editors pass the row's PositionState as Tag; any other tag is ignored.
            if (Tag is not PositionState state) return;
            var position = state.Position;

            if (position is not null && Qty != null && Qty != OriginalQty)
            {
                // Example: a net position changed from 3 to 5 gives a delta of 2, which is a
                // market buy of 2. Changing it from 3 to -1 gives a delta of -4, which is a sell
                // of 4.
                int delta = Qty.Value - OriginalQty;
                UINewOrderDraft newOrderDraft = CreateBracketMainOrderDraft(state, delta);

                // In strategy mode the draft goes to the strategy after confirmation, and no
                // bracket legs are built.
                if (InStrategy)
                { // create strategy order 
                    if (Hub.Orders.ConfirmOrders("Strategy " + _strategyHost.CustomStrategy, newOrderDraft))
                    {
                        _strategyHost.CustomStrategy.Execute(newOrderDraft);
                    }
                }
                else
                { // trigger bracket order
                    // When there is no current price this stays 0, both bracket builders return
                    // null, and a plain market order is sent.
                    double srcPrice = 0;
                    if (position.Contract.CurrentPrice is not null)
                    {
                        srcPrice = position.Contract.CurrentPrice.LastPrice;
                    }

                    List<UINewOrderDraft> bracketOrders = new List<UINewOrderDraft>();

                    AssignBracketLegs(state, delta, srcPrice, bracketOrders);

                    if (bracketOrders.Count == 0)
                    {
                        Hub.Orders.SendOrder(newOrderDraft);
                    }
                    else
                    {
                        // The bracket legs are sized by delta, not by the whole resulting
                        // position.
                        Hub.Orders.SendLinkedOrders(newOrderDraft, bracketOrders.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Picks the stop or trailing-stop type from the options. A trailing stop also records the
        /// reference price and the trailing factor.
        /// </summary>
        private void SetStopOrderType(UINewOrderDraft stopOrder, double curPrice)
        {
            switch (Options.StopLevelOrderType)
            {
                case StopLevelOrderType.Stop:
                    stopOrder.Type = OrderType.Stop;
                    break;
                case StopLevelOrderType.TrailingStop:
                    stopOrder.Type = OrderType.TrailingStop;
                    stopOrder.TrailingStopData = new TrailingStopData(curPrice, Options.TrailingStopFactor);
                    break;
            }
        }

        /// <summary>
        /// Picks the type for limit-side exits. Iceberg also carries the configured visible volume.
        /// </summary>
        private void SetLimitOrderType(UINewOrderDraft limitOrder)
        {
            switch (Options.LimitLevelOrderType)
            {
                case LimitLevelOrderType.Iceberg:
                    limitOrder.Type = OrderType.Iceberg;
                    limitOrder.IcebergData = new IcebergData(Options.IcebergVolume);
                    break;
                case LimitLevelOrderType.Limit:
                    limitOrder.Type = OrderType.Limit;
                    break;
                case LimitLevelOrderType.MIT:
                    limitOrder.Type = OrderType.MarketIfTouched;
                    break;
            }
        }

        /// <summary>
        /// The sign of delta gives the side and its magnitude the quantity. Prelude.Optional turns
        /// a null account into an empty option. Flags come from the options, and every order is
        /// tagged "TC".
        /// </summary>
        private UINewOrderDraft CreateDraft(IPositionWrapper pos, int delta)
        {
            UINewOrderDraft newOrderDraft = new UINewOrderDraft
            {
                Account = Prelude.Optional(pos.Account.Account),
                Contract = pos.Contract,
                Quantity = Math.Abs(delta),
                Side = delta > 0 ? OrderSide.Buy : OrderSide.Sell,
                Flags = Options.OrderFlags,
                Comments = "TC",
            };
            return newOrderDraft;
        }

        /// <summary>
        /// This callback is triggered when position stop/take price is edited
        /// </summary>
        private void PriceEditorFinished(double? Price, double OriginalPrice, double? Price2, double OriginalPrice2, object Tag)
        {
            // A null price means the edit was cancelled.
            if (Price == null)
            {
                return; // nothing has to be done in this case as user canceled modifiations
            }
            EditExitLevel ExitLevel = (EditExitLevel)Tag;
            // The reference price for new exit orders is the last trade price, falling back to the
            // net entry price when the last price is missing or zero.
            double contractPrice = ExitLevel.PositionState.Position.Contract.CurrentPrice?.LastPrice ?? 0;
            if (contractPrice == 0)
                contractPrice = ExitLevel.PositionState.Position.Net.Price;
            var exitOrders = ExitLevel.TakeProfit ? ExitLevel.PositionState.TakeProfit.ExitOrders.ToList() : ExitLevel.PositionState.StopLoss.ExitOrders.ToList();

            // The change is worked out in display units and then converted back to price units.
            double offset = Price.Value - OriginalPrice;
            switch (Options.ExitLevel)
            {
                case ExitLevelDisplayStyle.Ticks:
                    // Example: going from 2 to 5 ticks with a tick of 0.25 gives 3 × 0.25 = 0.75.
                    offset *= ExitLevel.PositionState.Position.Contract.TickSize;
                    break;
                case ExitLevelDisplayStyle.PnL:
                    // there is no need in checking for 0, since in this case editor would not be enabled
                    offset = offset / Math.Abs(ExitLevel.PositionState.Position.ContractSize * ExitLevel.PositionState.Position.Net.Volume);
                    break;
                case ExitLevelDisplayStyle.Price:
                    break;
            }
            // The offset is snapped to a whole number of ticks. Example: 0.3 with a tick of 0.25
            // rounds to 0.25.
            offset = Math.Round(offset / ExitLevel.PositionState.Position.Contract.TickSize) * ExitLevel.PositionState.Position.Contract.TickSize;

            // signum starts as the quantity that needs exit cover. Orders on the same side as the
            // position add to it, and opposite-side orders that get moved subtract from it.
            int qtyLeft = ExitLevel.PositionState.Position.Net.Volume;
            int signum = Math.Abs(qtyLeft);

            // first modify exising orders
            foreach (var existingOrder in exitOrders)
            {
                // True when the order is on the same side as the position, such as a buy order
                // while long.
                bool isBuy = qtyLeft > 0 == existingOrder.IsBuySide;
                if (existingOrder.IsFinalState || existingOrder.IsMarketOrder)
                {
                    // the existing order ended so ignore it
                }
                else
                {
                    if (isBuy)
                    {
                        signum += existingOrder.Quantity;
                    }
                    else
                    {
                        // An opposite-side exit order is moved by the offset, keeping its distance
                        // from its own current price.
                        UIModifyOrderDraft modified = new UIModifyOrderDraft(Client, existingOrder);
                        modified.Price = modified.Price + offset;

                        Hub.Orders.SendOrder(modified);
                        Hub.Orders.ModifyOrder(existingOrder);

                        signum -= existingOrder.Quantity;
                        // Once the whole position is covered, the remaining exit orders are left
                        // unchanged.
                        if (signum <= 0)
                        { // do not need to change more
                            break;
                        }
                    }
                }
            }

            // create additional orders if required
            if (signum > 0)
            {
                var newOrderDraft = CreateDraft(ExitLevel.PositionState.Position, -qtyLeft);
                newOrderDraft.Quantity = signum;
                if (ExitLevel.TakeProfit)
                {
                    SetLimitOrderType(newOrderDraft);
                }
                else
                {
                    SetStopOrderType(newOrderDraft, contractPrice);
                }

                double newPrice = newOrderDraft.Side.IsBuySide() ? contractPrice - offset : contractPrice + offset;
                // In Price mode the edited value is already an absolute price. Otherwise the new
                // order is placed at the reference price shifted by the offset, above it for sells
                // and below it for buys.
                newOrderDraft.Price = Options.ExitLevel == ExitLevelDisplayStyle.Price ? Price.Value : newPrice;
                Hub.Orders.SendOrder(newOrderDraft);
            }
        }

        #endregion

        #region Event handlers

        private void actSettings_Click(object sender, EventArgs e)
        {
            PropertyDialog.EditLocalized(Options, "Trade Console Settings");
        }

        /// <summary>
        /// Opens a pop-up order list and then filters it to the selected position's symbol and
        /// account spec.
        /// </summary>
        private void actActiveOrders_Click(object sender, EventArgs e)
        {
            const string ACCOUNT_FILTER_KEY = "Account";

            // The action is disabled by actionList_Update without a selection, so a row is assumed
            // here.
            var position = ListView.SelectedObject.Position;

            OpenedOrderListPanel newPanel = new OpenedOrderListPanel();

            // create pop-up
            ViewManager.Manager.CreateContainer(newPanel).Popup(true);

            // create and assign filter
            FilterDescription<AbstractOrderListItem> filterDesription = new FilterDescription<AbstractOrderListItem>(
                position.Account.Spec + " + " + position.Contract.Symbol, "Symbol", null, position.Contract.Symbol);
            filterDesription.Add(ACCOUNT_FILTER_KEY, null, position.Account.Spec);
            newPanel.FilterDescription = filterDesription;
        }

        private void actCompletedOrders_Click(object sender, EventArgs e)
        {
            const string ACCOUNT_FILTER_KEY = "Account";

            var position = ListView.SelectedObject.Position;

            CompletedOrderListPanel newPanel = new CompletedOrderListPanel();

            // create pop-up
            ViewManager.Manager.CreateContainer(newPanel).Popup(true);

            // create and assign filter
            FilterDescription<AbstractOrderListItem> filterDesription = new FilterDescription<AbstractOrderListItem>(
                position.Account.Spec + " + " + position.Contract.Symbol, "Symbol", null, position.Contract.Symbol);
            filterDesription.Add(ACCOUNT_FILTER_KEY, null, position.Account.Spec);
            newPanel.FilterDescription = filterDesription;
        }

        /// <summary>
        /// Opens a DOM pop-up for the selected contract, preset to its account when the position
        /// has one.
        /// </summary>
        private void actDOM_Click(object sender, EventArgs e)
        {
            var position = ListView.SelectedObject.Position;
            DomOptions options = DomOptions.Get(position.Contract.Symbol, false);
            if (position.Account != null)
            {
                options.StartupAccount = position.Account.Spec;
            }
            options.StartupContract = position.Contract.Symbol;
            DOMPanel.CreatePopup(options, false, false);
        }

        private void actChart_Click(object sender, EventArgs e)
        {
            // The menu bar is turned on only when a chart was actually created.
            var data = ChartStub.CreateChart(ListView.SelectedObject.Position.Contract);
            if (data != null)
            {
                data.MenuBar = true;
            }
        }

        /// <summary>
        /// Recomputes every action's enabled state from the current selection. Each check first
        /// requires a selected row, and the connection state gates the order-sending actions.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            var state = ListView.SelectedObject;
            bool enabled = state != null;
            bool isFutures = enabled && AssetClassConditions.GetAssetClass(state.Position.Contract) == AssetClasses.Futures;
            bool hasPosition = enabled && !APITools.IsFlat(state.Position);
            var workingOrders = GetWorkingOrders(state);
            bool existingOrders = workingOrders.Count > 0;
            bool isTradingEnabled = enabled && AssetClassConditions.IsTradingEnabledFor(state.Position.Contract);
            bool isConnected = Client.Connection.Aggregate.IsConnected;

            actStrategy.Enabled = _strategyHost.StrategyEnabled && enabled;
            actActiveOrders.Enabled = enabled;
            actCompletedOrders.Enabled = enabled;
            actDOM.Enabled = enabled;
            actChart.Enabled = enabled;
            actRemove.Enabled = enabled;
            actRollForward.Enabled = isFutures;
            actRollBackward.Enabled = isFutures;
            actExit.Enabled = isConnected && isTradingEnabled && (hasPosition || existingOrders);
            actCancelAll.Enabled = isConnected && existingOrders;
            actReverse.Enabled = isConnected && isTradingEnabled && hasPosition;
            actCancelStopLoss.Enabled = enabled && state.StopLoss.ExitOrders.Count > 0;
            actCancelTakeProfit.Enabled = enabled && state.TakeProfit.ExitOrders.Count > 0;
            // Move Down needs the last selected row to be above the final row, and Move Up needs
            // the first selected row to be below the first row.
            actMoveDown.Enabled = enabled && ListView.SelectedIndices[ListView.SelectedIndices.Count - 1] < ListView.List.Count - 1;
            actMoveUp.Enabled = enabled && ListView.SelectedIndices[0] > 0;
        }

        /// <summary>
        /// Publishes the selected contract to the global selection and to the strategy host.
        /// Clearing the selection leaves both unchanged.
        /// </summary>
        private void _ListView_OnSelectedObjectChanged(PositionState value)
        {
            if (value != null)
            {
                Hub.Instance.SelectedContract.Value = value.Position.Contract;
                _strategyHost.Contract = value.Position.Contract;
            }
        }

        private void actAdd_Click(object sender, EventArgs __)
        {
            // Contracts already in the list are passed to the lookup as ones to ignore. The lookup
            // is limited to unknown, future and option kinds.
            var ignore = ListView.List.Select(item => item.Position.Contract).ToList();
            UISymbolLookupRequest criteria = new UISymbolLookupRequest
            {
                Criteria = new UISymbolLookupCriteria
                {
                    ContractKinds = new[]
                    {
                        ContractKind.Unknown,
                        ContractKind.Future,
                        ContractKind.Option
                    }
                }
            };
            var contract = MarketSelectionDialog.SelectContract(criteria, ignore);
            if (contract != null)
            {
                ListView.List.AddContract(contract);
            }
        }

        /// <summary>
        /// Only flat positions can be removed. The symbol is dropped from the stored list as well
        /// as from the visible rows.
        /// </summary>
        private void actRemove_Click(object sender, EventArgs e)
        {
            if (ListView.SelectedObject.Position.Net.Volume == 0)
            {
                StoredContracts.Remove(ListView.SelectedObject.Position.Contract.Symbol);
                ListView.List.Remove(ListView.SelectedObject);
            }
        }

        private void actRollForward_Click(object sender, EventArgs e)
        {
            Roll(true, ListView.SelectedObject);
        }

        private void actRollBackward_Click(object sender, EventArgs e)
        {
            Roll(false, ListView.SelectedObject);
        }

        /// <summary>
        /// The row index is captured before the asynchronous roll, and the callback uses it to put
        /// the rolled contract back in the same place.
        /// </summary>
        private void Roll(bool isForward, PositionState state)
        {
            if (state == null)
            {
                return;
            }
            int index = ListView.List.IndexOf(state);
            if (index < 0)
            {
                return;
            }
            RollContractTask rollContractTask = new RollContractTask(Client, isForward, state.Position.Contract, task => ReplaceRolledPosition(index, task));
            rollContractTask.Run();
        }
        /// <summary>
        /// The list can change while the roll runs, so the replacement happens only if the index is
        /// still in range and still holds the original contract. A rolled contract must exist and
        /// must not already have a row of its own.
        /// </summary>
        private void ReplaceRolledPosition(int index, RollContractTask task)
        {
            if (index < 0 || index >= ListView.List.Count) return;
            if (!Equals(ListView.List[index].Position.Contract, task.Contract)) return;
            var rolledContract = task.RolledContract;
            if (rolledContract == null) return;
            if (ListView.List.Find(state => Equals(state.Position.Contract, rolledContract)) != null) return;
            ListView.List.RemoveAt(index);
            ListView.List.InsertContract(index, rolledContract);
            ListView.SelectItemFor(rolledContract);
        }
        private void actExit_Click(object sender, EventArgs e)
        {
            ExitAndCancel(ListView.SelectedObject);
        }

        /// <summary>
        /// Combines the stop-loss and take-profit exit orders, and returns an empty list for a null
        /// state so callers can always read Count.
        /// </summary>
        private List<IOrder> GetWorkingOrders(PositionState state)
        {
            List<IOrder> allWorkingOrders = new List<IOrder>();
            if (state != null)
            {
                allWorkingOrders.AddRange(state.StopLoss.ExitOrders);
                allWorkingOrders.AddRange(state.TakeProfit.ExitOrders);
            }
            return allWorkingOrders;
        }

        /// <summary>
        /// Does nothing when the position is flat and has no exit orders, or when the user declines
        /// the confirmation. Otherwise it runs the exit strategy on the position.
        /// </summary>
        private void ExitAndCancel(PositionState state)
        {
            if (state == null)
            {
                return;
            }
            var allWorkingOrders = GetWorkingOrders(state);
            if (APITools.IsFlat(state.Position) && allWorkingOrders.Count == 0)
            {
                return;
            }
            if (!DOMPanel.ConfirmExitAtMktandCxl(FindForm(), true))
            {
                return;
            }
            new BasicExitStrategyEx(true)
                .Execute(new StrategyContext(), state.Position);
        }

        private void actCancelAll_Click(object sender, EventArgs e)
        {
            CancelAll(ListView.SelectedObject);
        }

        private void actCancelTakeProfit_Click(object sender, EventArgs e)
        {
            var state = ListView.SelectedObject;
            if (state != null)
            {
                CancelOrders(state.TakeProfit.ExitOrders, true);
            }
        }

        private void actCancelStopLoss_Click(object sender, EventArgs e)
        {
            var state = ListView.SelectedObject;
            if (state != null)
            {
                CancelOrders(state.StopLoss.ExitOrders, true);
            }
        }

        private void CancelAll(PositionState state)
        {
            if (state != null)
            {
                CancelOrders(GetWorkingOrders(state), true);
            }
        }

        /// <summary>
        /// Asks once for all the orders together and skips read-only orders. Each caller in this
        /// file passes true, so cancellation goes through the CancelOrder strategy action rather
        /// than a direct client cancel.
        /// </summary>
        private void CancelOrders(List<IOrder> orders, bool usingStrategy)
        {
            if (orders == null || orders.Count == 0)
            {
                return;
            }
            if (!DOMPanel.Confirm(FindForm(), orders.Count))
            {
                return;
            }
            foreach (var order in orders)
            {
                if (order.IsReadOnly)
                    continue;
                // use strategy if possible for order cancelation
                if (usingStrategy)
                {
                    new CancelOrder("root").Execute(new StrategyContext(order));
                }
                else
                {
                    Client.Orders.CancelOrder(order.ID);
                }
            }
        }

        private void actReverse_Click(object sender, EventArgs e)
        {
            ReverseAndCancel(ListView.SelectedObject);
        }

        /// <summary>
        /// A flat position has nothing to reverse. Confirmation is asked only when there are
        /// working orders to cancel.
        /// </summary>
        private void ReverseAndCancel(PositionState state)
        {
            if (state == null)
            {
                return;
            }
            if (APITools.IsFlat(state.Position))
            {
                return;
            }
            var allWorkingOrders = GetWorkingOrders(state);
            if (allWorkingOrders.Count > 0 && !DOMPanel.Confirm(FindForm(), allWorkingOrders.Count))
            {
                return;
            }

            // The draft quantity is the absolute net volume. Example: long 3 gives a quantity of
            // 3. The flags are cleared and the side is reset from the position's sign, and the
            // exit strategy then runs this order as its follow-up action.
            var order = CreateDraft(state.Position, -state.Position.Net.Volume);
            order.Flags = OrderFlags.None;
            order.Side = APITools.GetOpenSide(state.Position.Net.Volume < 0);

            new BasicExitStrategyEx(true).Execute(new StrategyContext(), state.Position, new SendNewOrder("reverse", order));
        }

        private void actPositionTasks_Click(object sender, EventArgs e)
        {
            TaskManager.ShowManager();
        }

        /// <summary>
        /// Moves each selected row up one place and reselects it at index - 1.
        /// </summary>
        private void actMoveUp_Click(object sender, EventArgs e)
        {
            int[] indices = new int[ListView.SelectedIndices.Count];
            int i = 0;
            foreach (int sel in ListView.SelectedIndices)
            {
                ListView.List.MoveUp(sel);
                indices[i++] = sel - 1;
            }
            ListView.SelectedIndices.Clear();
            foreach (int index in indices)
            {
                ListView.SelectedIndices.Add(index);
            }
        }

        /// <summary>
        /// Walks the selection from last to first, moves each row down, and reselects it at index +
        /// 1.
        /// </summary>
        private void actMoveDown_Click(object sender, EventArgs e)
        {
            int[] indices = new int[ListView.SelectedIndices.Count];
            for (int i = ListView.SelectedIndices.Count - 1; i >= 0; i--)
            {
                int index = ListView.SelectedIndices[i];
                ListView.List.MoveDown(index);
                indices[i] = index + 1;
            }
            ListView.SelectedIndices.Clear();
            foreach (int index in indices)
            {
                ListView.SelectedIndices.Add(index);
            }
        }

        #endregion
    }
}
