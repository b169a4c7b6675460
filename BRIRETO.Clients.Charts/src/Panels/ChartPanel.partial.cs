/*
 * Connects the chart's toolbar actions, keyboard and mouse events to trading, view and dialog
 * operations. Order handling on the chart runs over three mouse events. Mouse down records the
 * pressed box of a traced order and, when that order can be dragged, where the drag started. Mouse
 * move previews a new tick-rounded price. Mouse up either commits or rolls back the drag, acts on
 * the pressed box, or builds a new order at the clicked price when no order was hit. The shared
 * fields SelectedOrder, _startDraggingOrder, _startDraggingOrderPriceLine, _lastPressBox, _ocoMode
 * and _osoMode carry that state between events, and Ctrl+digit key presses pick a timeframe that
 * is applied when Ctrl is released.
 */
namespace BRIRETO.Clients.Charts.Panels
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using BRIRETO.Api;
    using BRIRETO.Api.Contracts;
    using BRIRETO.Api.Logging;
    using BRIRETO.Api.Orders;
    using BRIRETO.Api.Utils;
    using BRIRETO.Api.Values.Orders;
    using BRIRETO.Clients.Charts.Alerts;
    using BRIRETO.Clients.Charts.Composition;
    using BRIRETO.Clients.Charts.Custom;
    using BRIRETO.Clients.Charts.Details;
    using BRIRETO.Clients.Charts.Dialogs;
    using BRIRETO.Clients.Charts.Custom.Panels;
    using BRIRETO.Clients.Charts.Custom.Strategy.UI;
    using BRIRETO.Clients.Charts.Expressions;
    using BRIRETO.Clients.Charts.Profiles;
    using BRIRETO.Clients.Charts.TimeSeries;
    using BRIRETO.Clients.Charts.TimeSeries.Indicators;
    using BRIRETO.Clients.Charts.TradeMode;
    using BRIRETO.Clients.Charts.Utils;
    using BRIRETO.Clients.WinForms;
    using BRIRETO.Clients.WinForms.Classes;
    using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
    using BRIRETO.Clients.WinForms.Classes.Common;
    using BRIRETO.Clients.WinForms.Classes.Global;
    using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
    using BRIRETO.Clients.WinForms.Dialogs;
    using BRIRETO.Clients.WinForms.Panels.Dom;
    using BRIRETO.Clients.WinForms.Panels.OrderTicket;
    using BRIRETO.Common;
    using BRIRETO.WinForms.ActionList;
    using BRIRETO.WinForms.Classes;
    using BRIRETO.WinForms.Controls;
    using BRIRETO.WinForms.Docking;
    using BRIRETO.WinForms.Docking.ToolStrips;
    using BRIRETO.WinForms.Dialogs.Messages;
    using Action = BRIRETO.WinForms.ActionList.Action;
    using PropertyDialog = BRIRETO.Clients.Charts.Dialogs.PropertyDialog;
    using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;
    using Tools = BRIRETO.WinForms.Classes.Tools;

    public partial class ChartPanel : BasePanel, IManualDropView
    {
        #region NumberPad
        /// <summary>
        /// Works as a toggle. If the numpad action is already checked, the popup is closed and the
        /// reference dropped. Otherwise the popup is anchored to the panel and placed on the side
        /// away from the docked toolbar. For example, a toolbar docked Left gives MiddleRight, and
        /// Top or any unlisted dock gives BottomCenter. The picked number then arrives through
        /// NumpadNumberSelected.
        /// </summary>
        private void actShowNumpad_Click(object sender, EventArgs e)
        {
            if (actShowNumpad.Checked)
            {
                this.awcNumpad.Close();
                this._numberPad = null;
                return;
            }
            actShowNumpad.Checked = true;

            this.awcNumpad.Controlled = this;
            ContentAlignment alignment = ContentAlignment.BottomCenter;
            switch (this.HardCodedToolStrip.Dock)
            {
                case DockStyle.Left:
                    alignment = ContentAlignment.MiddleRight;
                    break;
                case DockStyle.Right:
                    alignment = ContentAlignment.MiddleLeft;
                    break;
                case DockStyle.Bottom:
                    alignment = ContentAlignment.TopCenter;
                    break;
            }
            this.awcNumpad.Alignment = alignment;
            // Initiate returns the popup control, cast with as to the number pad type so that its
            // options and event can be set.
            this._numberPad = this.awcNumpad.Initiate(this.tbNumPad) as BRIRETO.Clients.WinForms.Controls.NumberPad;
            this._numberPad.Options = this.DomOptions;

            if (_numberPad != null)
            {
                this._numberPad.NumberSelected += NumpadNumberSelected;
            }
        }

        /// <summary>
        /// Applies the picked value as the order quantity and closes the popup. Clearing _numberPad
        /// lets the next click build a fresh pad.
        /// </summary>
        private void NumpadNumberSelected(int number)
        {
            this.SetQty(number);
            this.awcNumpad.Close();
            this._numberPad = null;
        }

        /// <summary>
        /// Same toggle as actShowNumpad_Click, but the popup is anchored to the quantity editor's
        /// tool strip. Its alignment follows the Dock of that strip's parent rather than
        /// HardCodedToolStrip.
        /// </summary>
        private void tsQtyEditor_Click(object sender, EventArgs e)
        {
            if (actShowNumpad.Checked)
            {
                this.awcNumpad.Close();
                this._numberPad = null;
                return;
            }
            actShowNumpad.Checked = true;

            this.awcNumpad.Controlled = this.tsQtyEditor.Owner;
            ContentAlignment alignment = ContentAlignment.BottomCenter;
            switch (this.tsQtyEditor.Owner.Parent.Dock)
            {
                case DockStyle.Left:
                    alignment = ContentAlignment.MiddleRight;
                    break;
                case DockStyle.Right:
                    alignment = ContentAlignment.MiddleLeft;
                    break;
                case DockStyle.Bottom:
                    alignment = ContentAlignment.TopCenter;
                    break;
            }
            this.awcNumpad.Alignment = alignment;
            this._numberPad = this.awcNumpad.Initiate(this.tsQtyEditor) as BRIRETO.Clients.WinForms.Controls.NumberPad;
            this._numberPad.Options = this.DomOptions;

            if (_numberPad != null)
            {
                this._numberPad.NumberSelected += NumpadNumberSelected;
            }
        }
        #endregion

        #region Cancel all
        /// <summary>
        /// Passes true for both flags. The offer and bid variants below each pass false for one of
        /// the two.
        /// </summary>
        private void actCancelAll_Click(object sender, EventArgs e)
        {
            CancelAll(true, true);
        }
        #endregion

        #region Auto zoom orders
        /// <summary>
        /// Hook for the chart's axis range. It only widens the left axis of the first area, and
        /// only when AutoZoomOrders is on. Traced orders with a contract widen the range by one
        /// tick past their price, while preview orders widen it to their exact price. Example: with
        /// a range of 100 to 105, a traced order at 107 and a tick of 0.25 give a max of 107.25.
        /// </summary>
        private void chart_CustomMinMax(Area Area, AxisType AxisType, ref double min, ref double max)
        {
            if (Area != ChartControl.Areas[0] || AxisType != AxisType.Left || !TradingChartConfig.AutoZoomOrders)
                return;
            if (ShowTracedOrders)
            {
                foreach (TracedOrder tracedOrder in this._tracingService.OrderList)
                {
                    if (tracedOrder.OrderDraft.Price.HasValue &&
                        tracedOrder.OrderDraft.Contract != null)
                    {
                        min = Math.Min(min,
                            tracedOrder.OrderDraft.Price.Value - tracedOrder.OrderDraft.Contract.TickSize);
                        max = Math.Max(max,
                            tracedOrder.OrderDraft.Price.Value + tracedOrder.OrderDraft.Contract.TickSize);
                    }
                }
            }
            if (TradingMode)
            {
                foreach (TracedOrder tracedOrder in this.TradingPreviewOrders)
                {
                    if (tracedOrder.OrderDraft.Price.HasValue)
                    {
                        min = Math.Min(min, tracedOrder.OrderDraft.Price.Value);
                        max = Math.Max(max, tracedOrder.OrderDraft.Price.Value);
                    }
                }
            }
        }
        #endregion

        private void actHelpTORLAFENTraderUserGuide_Click(object sender, EventArgs e)
        {
            Tools.OpenLink("http://www.trading-vendor.example/trader/user-guides/");
        }

        private void actHelpContactUs_Click(object sender, EventArgs e)
        {
            Tools.OpenLink(Global.Labeling.ContactUsUrl);
        }

        /// <summary>
        /// The form edits a clone, so cancelling it leaves DomOptions untouched. SetOptions runs
        /// only when the form reports acceptance.
        /// </summary>
        private void actExtOrderOptions_Click(object sender, EventArgs e)
        {
            var dom = this.DomOptions.Clone() as DomOptions;
            if (ExtOrderOptionsForm.Execute(dom, Contract))
                SetOptions(dom);
        }

        private void actDisplaySettings_Click(object sender, EventArgs e)
        {
            // The dialog also gets SetOptions as a callback. On acceptance the current DomOptions
            // are applied once more.
            if (TradeModeOptionsDialog.ShowOptions(DomOptions, SetOptions))
            {
                SetOptions(DomOptions);
            }
        }

        private void actCancelOffers_Click(object sender, EventArgs e)
        {
            CancelAll(false, true);
        }

        private void actCancelBids_Click(object sender, EventArgs e)
        {
            CancelAll(true, false);
        }
        /// <summary>
        /// Shows the tools pane and selects the first OrderAnnotations provider in it. If no such
        /// provider exists, the pane is shown with its selection unchanged.
        /// </summary>
        private void actOrderDisplaySettings_Click(object sender, EventArgs e)
        {
            ToolsVisible = true;
            foreach (var provider in ChartControl.AutoAnnotationProviders)
            {
                if (provider is OrderAnnotations)
                {
                    SelectedObject = provider;
                    return;
                }
            }
        }

        private void actTradeModeSettings_Click(object sender, EventArgs e)
        {
            ToolsVisible = true;
            SelectedObject = TradingChartConfig;
        }

        private void actChartProfileSettings_Click(object sender, EventArgs e)
        {
            ToolsVisible = true;
            SelectedObject = Profile;
        }

        private void actNewChart_Click(object sender, EventArgs e)
        {
            // CreateNewView may return null, and then nothing is activated.
            var panel = CreateNewView(this);

            if (panel != null)
            {
                BRIRETO.WinForms.Docking.ViewManager.Manager.Activate(panel, true);
            }
        }

        private void actClose_Click(object sender, EventArgs e)
        {
            // The hosting form is captured before the container is closed, so it is still known
            // for the empty-form check below.
            DockForm form = FindForm() as DockForm;

            if (MessageDialog.Confirm(FindForm(),
                Resources.Localize("Do you want to save the current profile as a template?"),
                Resources.Localize("Save As Template"), true))
            {
                actSaveProfile.Execute();
            }

            try
            {
                // If the Close(true) overload cannot be bound at run time, the
                // MissingMethodException lands here and the parameterless Close is used instead.
                this.CloseAndStoreDockContainer();
            }
            catch (MissingMethodException)
            {
                //giving mono compatibility
                base.DockContainer.Close();
            }

            //close empty chart form
            if (form == null)
                return;

            // The form is left open while any chart panel is still hosted on it, and closed only
            // when none remains.
            var charts = ViewManager.Manager.GetPanels<ChartPanel>();
            var chart = charts.Find(chartPanel => chartPanel.FindForm() == form);
            if (chart.IsSome)
                return;

            form.Close();
        }

        /// <summary>
        /// The Close(true) call sits in its own method because a missing member is reported when
        /// the calling method is JIT-compiled. Keeping the call separate makes that exception
        /// catchable in actClose_Click.
        /// </summary>
        void CloseAndStoreDockContainer()
        {
            this.DockContainer.Close(true);
        }

        /// <summary>
        /// Closes the whole hosting form, with every tab on it.
        /// </summary>
        private void actCloseAll_Click(object sender, EventArgs e)
        {
            this.FindForm().Close();
        }

        /// <summary>
        /// Creates a panel for the contract (null when it comes from actNewTab) and gives it its
        /// own dock container. That container copies this container's configuration and is added as
        /// a new view beside it. When no panel is created, nothing happens.
        /// </summary>
        public void AddNewTab(IContract contract)
        {
            var panel = CreateNewViewForContract(this, contract);
            if (panel != null)
            {
                ViewManager.Manager.CreateContainer(panel);
                panel.DockContainer.CopyConfiguration(DockContainer);
                ViewManager.Manager.AddNewView(panel.DockContainer, DockContainer);
            }
        }

        private void actNewTab_Click(object sender, EventArgs e)
        {
            AddNewTab(null);
        }

        private void actNewQuotes_Click(object sender, EventArgs e)
        {
            var form = FindForm() as DockForm;
            // A null result means the selection was cancelled, and no quote is added.
            var contract = MarketSelectionDialog.SelectContract();

            if (contract != null)
            {
                QuoteListPanels.AddQuote(form, contract);
            }
        }

        /// <summary>
        /// Activates the picked chart unless the pick is this panel. The action's selected case is
        /// then set back to this panel.
        /// </summary>
        private void actRecentCharts_CaseClick(Action sender, object Case)
        {
            var panel = Case as ChartPanel;
            if (panel != null && panel != this)
            {
                ViewManager.Manager.Activate(panel);
                actRecentCharts.SelectedCase = this;
            }
        }

        /// <summary>
        /// Flips the visibility of the picked toolbar. Clearing SelectedCase afterwards keeps no
        /// item marked as selected.
        /// </summary>
        private void actToolbars_CaseClick(Action sender, object Case)
        {
            BRIRETO.WinForms.Docking.ToolStrips.ToolStrip toolStrip = Case as BRIRETO.WinForms.Docking.ToolStrips.ToolStrip;
            if (toolStrip != null)
            {
                toolStrip.Visible = !toolStrip.Visible;
            }

            actToolbars.SelectedCase = null;
        }

        /// <summary>
        /// An item is enabled only while the container shows toolbars, and its check mark mirrors
        /// the toolbar's visibility. The cast expects every case to be a ToolStrip.
        /// </summary>
        private void actToolbars_CaseDetails(Action sender, ActionCaseDetails details)
        {
            details.Enabled = DockContainer.ShowToolBars;
            details.Checked = (details.Case as System.Windows.Forms.ToolStrip).Visible;
        }

        private void tradeModeToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            actTradeModeSettings.Execute();
        }

        private void actAddContract_Click(object sender, EventArgs e)
        {
            AddContractToChartForm form = new AddContractToChartForm(this, StaticAccess.CreateHistoryTimeSeries);
            form.ShowDialog();
        }

        private void chart_CustomPaint(object sender, CustomPaintArgs e)
        {
            OnCustomPaint(sender, e);
        }

        private void actHistogram_Click(object sender, EventArgs e)
        {
            // The flag is stored in the profile, so the histogram state persists with it. The
            // panel is then updated to match.
            Profile.HistogramVisible = !Profile.HistogramVisible;

            if (Profile.HistogramVisible)
                ShowHistogram();
            else
                HideHistogram();
        }

        /// <summary>
        /// Selects the profile in the property grid and tries to focus HistogramBackColor. Any
        /// exception from that selection is ignored, and the tools pane is still shown.
        /// </summary>
        private void actGeneralProperties_Click(object sender, EventArgs e)
        {
            SelectedObject = Profile;
            try
            {
                propertyGrid.SelectProperty(Profile, Profile.GetType().GetProperty(nameof(Profile.HistogramBackColor)));
            }
            catch
            {
            }

            ToolsVisible = true;
        }

        /// <summary>
        /// Refreshes the series list from the profile's sources on every action-list update, so
        /// newly added series appear in it.
        /// </summary>
        private void actionListHistogram_Update(object sender, EventArgs e)
        {
            if (Profile != null)
            {
                actSeriesProperties.Cases = Profile.Sources;
            }
        }

        /// <summary>
        /// Only history series are editable here, and the ref flag returned by the dialog is not
        /// used. Clearing SelectedCase resets the list item.
        /// </summary>
        private void actSeriesProperties_CaseClick(Action sender, object Case)
        {
            var timeSeries = Case as HistoryTimeSeries;
            if (timeSeries == null)
                return;

            bool dummy = false;
            PropertyDialog.EditChartObject(timeSeries, timeSeries.Title, ref dummy);
            actSeriesProperties.SelectedCase = null;
        }

        private void actAttachOrders_Click(object sender, EventArgs e)
        {
            TracedMode = !TracedMode;
        }

        private void actPnlMode_CaseClick(Action sender, object Case)
        {
            // The case object is the PnLShowMode value itself. UpdatePosition redraws the position
            // with the new mode.
            DomOptions.PnLShowMode = (PnLShowMode)Case;
            UpdatePosition();
        }

        private void actLinkToQuotes_Click(object sender, EventArgs e)
        {
            // The checked state is synced from the property after toggling, so both stay equal.
            LinkToQuotes = !LinkToQuotes;
            actLinkToQuotes.Checked = LinkToQuotes;
        }

        private void actRollForward_Click(object sender, EventArgs e)
        {
            RollContract(true);
        }

        private void actRollBackward_Click(object sender, EventArgs e)
        {
            RollContract(false);
        }

        /// <summary>
        /// Chooses the series to roll: the selected series, resolved through any indicator chain to
        /// its history series, or else the master series of the current profile. The contract is
        /// looked up by the series' symbol, and the roll itself runs as a task. A rolled master
        /// series changes the panel's Contract. Any other series only gets new contract info, and
        /// the sources are reloaded. When the task yields no rolled contract, nothing changes.
        /// </summary>
        private void RollContract(bool isForward)
        {
            var series = GetHistoryTimeSeries(ChartControl.SelectedTimeSeries);
            if (series == null && ChartControl.CurrentProfile != null)
                series = ChartControl.CurrentProfile.MasterSeries;
            if (series == null)
                return;
            var contract = Client.Contracts.Get(series.ContractInfo.Symbol);
            if (contract == null)
                return;
            var rollTask = new RollContractTask(Client, isForward, contract, task =>
                {
                    if (task.RolledContract == null)
                        return;
                    if (Profile.MasterSeries == series)
                        Contract = task.RolledContract;
                    else
                    {
                        var contractInfo = DataHub.Instance[task.RolledContract];
                        series.ContractInfo = contractInfo;
                        ReloadSources();
                    }
                });
            rollTask.Run();
        }

        /// <summary>
        /// Follows Source links recursively until a history series is found. Example: an indicator
        /// built on an indicator over a history series returns that history series. Any other
        /// series type, or null, gives null.
        /// </summary>
        HistoryTimeSeries GetHistoryTimeSeries(TimeSeriesBase series)
        {
            var hSeries = series as HistoryTimeSeries;
            if (hSeries != null)
            {
                return hSeries;
            }

            var indicator = series as Indicator;
            if (indicator == null)
            {
                return null;
            }

            return GetHistoryTimeSeries(indicator.Source);
        }

        /// <summary>
        /// Only Ctrl combinations are handled. A digit from the top row or the keypad is passed to
        /// the timeframe selector, and other keys are ignored. The switch itself happens when Ctrl
        /// is released, in chart_KeyUp. Marking the event handled keeps the chart from processing
        /// the key too.
        /// </summary>
        private void chart_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Control)
                return;
            int tf = -1;
            var key = e.KeyCode;
            if (key >= Keys.D0 && key <= Keys.D9)
                tf = key - Keys.D0;
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                tf = key - Keys.NumPad0;
            if (tf == -1)
                return;
            this._timeframeSelector.Update(tf);
            e.Handled = true;
        }

        /// <summary>
        /// Releasing Ctrl applies the timeframe built up from the digits. Releasing Shift ends OCO
        /// mode, and releasing Alt (Keys.Menu) ends OSO mode. Both modes are set in chart_MouseUp,
        /// and ending either one discards the pending preview orders.
        /// </summary>
        private void chart_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.ControlKey)
                SwitchTimeframe(_timeframeSelector.GetTimeframe(), false);
            if (e.KeyCode == Keys.ShiftKey && _ocoMode)
            {
                _ocoMode = false;
                this.ClearPreviewOrders();
            }
            if (e.KeyCode == Keys.Menu && _osoMode)
            {
                _osoMode = false;
                this.ClearPreviewOrders();
            }
        }

        /// <summary>
        /// Runs only while connected. The account and contract are copied into locals, so alert
        /// actions use the values current at check time even if the panel changes before a modeless
        /// confirmation is answered. Alerts that need confirmation show a form and act from its
        /// callback, while the rest act immediately. Prices are traced after the alerts are
        /// checked.
        /// </summary>
        void chart_UpdateLastBar(object sender, EventArgs e)
        {
            if (ConnectionApi.IsConnected == false)
                return;
            var accountOrBlock = AccountOrBlock;
            var contract = Contract;
            Profile.Alerts.Check(Profile, (msg, tradeAction, confirm) =>
                {
                    if (confirm)
                    {
                        AlertActionForm.ShowModeless(msg, accountOrBlock, contract, tradeAction,
                            (s, action) => PerformAlertAction(action, accountOrBlock, contract));
                        return;
                    }
                    PerformAlertAction(tradeAction, accountOrBlock, contract);
                });
            _tracingService.TracePrices();
        }

        /// <summary>
        /// The action is a flag set. Cancel cancels every non-final order on the contract that
        /// belongs to the block or the account. The rest needs a non-flat position, and Exit wins
        /// over Reverse because it returns first. Example: Cancel|Exit cancels the orders and then
        /// exits the position.
        /// </summary>
        void PerformAlertAction(AlertTradeAction action, IAccountOrBlock ab, IContract contract)
        {
            if ((action & AlertTradeAction.Cancel) != 0)
            {
                IEnumerable<IOrder> orders = Orders.Get();
                foreach (IOrder order in orders)
                {
                    if (!order.IsFinalState && Equals(order.Contract, contract))
                    {
                        if ((ab.AllocationBlock != null && ab.AllocationBlock == order.AllocationBlock) ||
                            (ab.Account != null && Equals(ab.Account, order.Account)))
                        {
                            Orders.CancelOrder(order.ID);
                        }
                    }
                }
            }

            IPositionWrapper wrapper = ab.AvgPositions.GetPosition(contract);
            if (null == wrapper || wrapper.Net.Volume == 0)
                return;
            if ((action & AlertTradeAction.Exit) != 0)
            {
                BRIRETO.Clients.WinForms.Classes.Hub.Orders.ExitPosition(wrapper, false,
                    Resources.Localize("Chart Alert: Exit"));
                return;
            }

            if ((action & AlertTradeAction.Reverse) != 0)
            {
                BRIRETO.Clients.WinForms.Classes.Hub.Orders.ReversePosition(wrapper, false,
                    Resources.Localize("Chart Alert: Reverse"));
            }
        }

        /// <summary>
        /// Acts only on the left button, in trading mode and when trading is ready. The drag start
        /// is reset to an empty Point on every press, and that empty value stands for "not
        /// dragging". Coordinates are made relative to the working area before hit-testing the
        /// order's boxes. A drag starts only from the price box, and only when the order is not
        /// tracing or traced orders are disabled.
        /// </summary>
        private void chart_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            if (!TradingMode || !IsTradingReady)
                return;
            SelectedOrder = FindTracedOrder(e.Location);
            _startDraggingOrder = new Point();
            if (SelectedOrder == null)
                return;

            FindHighlightedBox(SelectedOrder, e.X - ChartControl.WorkingArea.Left,
                e.Y - ChartControl.WorkingArea.Top);
            _lastPressBox = SelectedOrder.HighlightedBox;
            if (!SelectedOrder.Tracing || !TracedOrdersEnabled)
            {
                if (_lastPressBox == TracedOrderBox.Price)
                {
                    _startDraggingOrder = e.Location;
                    _startDraggingOrderPriceLine = SelectedOrder.PriceLine;
                }
            }
            ChartControl.InvalidateAll();
        }

        /// <summary>
        /// Uses the ConfirmationModify alert flag by ref and shows the order's new price formatted
        /// by the contract.
        /// </summary>
        bool ConfirmModifyProtected()
        {
            return MessageDialog.Confirm(FindForm(), ref GlobalConfig.Alerts.ConfirmationModify,
                Resources.Localize("Are you sure you want to modify order to {0}?",
                _tracingService.Contract.PriceToString(
                        SelectedOrder.OrderDraft.Price)),
                        Resources.Localize("Warning!"), true);
        }

        /// <summary>
        /// If the ConfirmationModify field cannot be bound at run time, the MissingFieldException
        /// from the separate method is caught here. The ConfirmationOrder flag is used instead.
        /// </summary>
        bool ConfirmModify()
        {
            try
            {
                return ConfirmModifyProtected();
            }
            catch (MissingFieldException)
            {
                return MessageDialog.Confirm(FindForm(), ref GlobalConfig.Alerts.ConfirmationOrder,
                    Resources.Localize("Are you sure you want to modify order to {0}?",
                        _tracingService.Contract.PriceToString(
                            SelectedOrder.OrderDraft.Price)),
                    Resources.Localize("Warning!"), true);
            }
        }

        private void chart_MouseUp(object sender, MouseEventArgs e)
        {
            // Releases outside the working area horizontally are ignored.
            if (e.X > ChartControl.WorkingArea.Right || e.X < ChartControl.WorkingArea.Left)
                return;
            if (!TradingMode || !IsTradingReady)
                return;
            if (SelectedOrder != null)
            {
                if (e.Button != MouseButtons.Left)
                    return;
                bool needToHideHighlight = true;
                try
                {
                    // A finished drag on a live order needs confirmation, and declining rolls back
                    // the previewed price. A draft without an Order commits without asking.
                    if (!_startDraggingOrder.IsEmpty)
                    {
                        if (SelectedOrder.Order != null && !ConfirmModify())
                        {
                            SelectedOrder.RollbackModify();
                            return;
                        }
                        SelectedOrder.InitiateModify(true);
                        ChartControl.InvalidateAll();
                        return;
                    }
                    // With tracing enabled, a release inside the modify rectangle offers to turn
                    // tracing off. Other clicks act on the box recorded at press time, not at
                    // release.
                    if (TracedOrdersEnabled && SelectedOrder.ModifyRect.Contains(e.X, e.Y))
                    {
                        if (MessageDialog.Confirm(FindForm(),
                            Resources.Localize("Are you sure you want to turn off tracing?"),
                            Resources.Localize("Tracing"), true))
                        {
                            SelectedOrder.Tracing = false;
                            return;
                        }
                    }
                    else
                    {
                        if (_lastPressBox == TracedOrderBox.Cancel)
                        {
                            if (!MessageDialog.Confirm(FindForm(), ref GlobalConfig.Alerts.CancelOrder,
                                Resources.Localize("Are you sure you want to cancel order?"),
                                Resources.Localize("Warning!"), true))
                                return;
                            SelectedOrder.Cancel();
                        }
                        else if (_lastPressBox == TracedOrderBox.Edit)
                        {
                            if (TracedOrdersEnabled && SelectedOrder.Tracing)
                            {
                                TracedOrderForm.Execute(Profile, SelectedOrder);
                            }
                            else if (SelectedOrder.Order != null)
                            {
                                BRIRETO.Clients.WinForms.Classes.Hub.Orders.SelectedOrder.Value = null;
                                OrderEntry.PopulateOrder(SelectedOrder.Order.Contract, SelectedOrder.Order.Side);
                                BRIRETO.Clients.WinForms.Classes.Hub.Orders.SelectedOrder.Value = SelectedOrder.Order;
                            }
                        }
                        else if (_lastPressBox == TracedOrderBox.Qty)
                        {
                            // Keeps the order selected, so its highlight stays while the quantity
                            // is changed.
                            needToHideHighlight = false;
                            ModifyQty(SelectedOrder);
                        }
                    }
                }
                finally
                {
                    // Runs on every path, early returns included. It ends any drag and drops the
                    // selection unless a quantity edit is in progress.
                    _startDraggingOrder = new Point();
                    if (needToHideHighlight)
                        SelectedOrder = null;
                    ChartControl.InvalidateAll();
                }
            }
            else if (SelectedOrder == null && Profile != null)
            {
                // A click on empty space places an order: the left button buys and the right
                // button sells.
                if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                {
                    if (FindTracedOrder(e.Location) == null)
                    {
                        double commandPrice;
                        try
                        {
                            var tickSize = Profile.MasterSeries.ContractInfo.TickSize;
                            // Snaps the clicked price to the nearest tick. Example: 101.37 with a
                            // tick of 0.25 gives 405.48, rounded to 405, which is 101.25. Any
                            // exception during this, such as a missing master series, abandons the
                            // click.
                            commandPrice = Math.Round(StockAreaAxisY.PixelsToValue(e.Y)/tickSize)*tickSize;
                        }
                        catch
                        {
                            return;
                        }
                        if (!StockAreaAxisY.Inside(commandPrice)) return;

                        var buy = e.Button == MouseButtons.Left;
                        var orderType = this.GetOrderTypeBySimplePrice(commandPrice, buy, _attachExpression != null);
                        var draft = this.CreateDraft(buy, TradingChartConfig.DefaultQuantity, orderType, this.IsClosing(buy));


                        // OSO on ALT, OCO on Shift
                        _osoMode = (ModifierKeys & Keys.Alt) > 0;
                        // Alt is read before the availability check, so OSO mode still goes ahead
                        // when OCO is not available for this side and type.
                        if (!IsOcoAvailable(draft.Side, draft.Type) && !_osoMode)
                            return;

                        draft.Price = commandPrice;
                        // The second price is offset from the first by STPLMTFactor toward the
                        // order's side. Example: a buy at 100 with a factor of 0.5 gets 100.5, and
                        // a sell gets 99.5.
                        if (draft.Type == OrderType.StopLimit || draft.Type == OrderType.MarketIfTouched)
                            draft.Price2 = draft.Price + DomOptions.STPLMTFactor*(draft.Side.IsBuySide() ? 1 : -1);

                        _ocoMode = (ModifierKeys & Keys.Shift) > 0;
                        var newOrders = new List<TracedOrder>
                                            {new TracedOrder(_tracingService, draft, OrderLinkedType.Main)};
                        // A pending attach expression makes the new order a tracing order driven
                        // by that expression text.
                        if (_attachExpression != null)
                        {
                            newOrders[0].Expression = new DoubleExpression {Text = _attachExpression};
                            newOrders[0].Tracing = true;
                        }
                        // In OCO or OSO mode the first click only becomes a preview. A later click
                        // puts that preview first in the chain and sends it, and _osoMode picks
                        // the link kind. Without a modifier, a bracket is sent sized against the
                        // current average position volume, or 0 when there is no position.
                        if (_ocoMode || _osoMode)
                        {
                            if (TradingPreviewOrders.Count == 0)
                            { //B&H attach mode: if there is no current preview order - don't link order,
                                //preview order is going to be linked after choosing next order
                                HighlightOrders(newOrders);
                            }
                            else
                            {//linking order
                                newOrders.Insert(0, TradingPreviewOrders[0]);
                                SendChain(newOrders, _osoMode);
                            }
                        }
                        else
                            SendBracketOrder(commandPrice, newOrders[0], AvgPos?.Volume ?? 0);
                    }
                }
            }
        }

        private void chart_MouseMove(object sender, MouseEventArgs e)
        {
            if (!TradingMode)
                return;
            if (SelectedOrder == null)
            {
                ChartControl.Invalidate();
                return;
            }
            if (!_startDraggingOrder.IsEmpty && e.Button == MouseButtons.Left)
            {
                try
                {
                    var line = (float)(e.Y - _startDraggingOrder.Y + _startDraggingOrderPriceLine);
                    var value = StockAreaAxisY.PixelsToValue(line);
                    var tickSize = Profile.MasterSeries.ContractInfo.TickSize;
                    value = Math.Round(value / tickSize) * tickSize;
                    if (SelectedOrder.PreviewModify(value))
                        ChartControl.Invalidate();
                }
                catch
                {
                }
            }
        }

        #region STRATEGY

        private void actShowLibrary_Click(object sender, EventArgs e)
        {
            BRIRETO.WinForms.Docking.ViewManager.Manager.Activate<CustomIndicatorLibraryPanel>();
        }

        /// <summary>
        /// Opens the rapid editor for the selected indicator. Simple custom and coloring indicators
        /// are checked first and edited as their own type. Other indicators from the same assembly
        /// as Indicator are edited as base indicators. Anything else, including no selection, opens
        /// an empty editor.
        /// </summary>
        private void actCreateRapid_Click(object sender, EventArgs e)
        {
            var indicator = ChartControl.SelectedTimeSeries as Indicator;
            var simpleCustomIndicator = indicator as SimpleCustomIndicator;
            if (simpleCustomIndicator != null)
            {
                Custom.Dialogs.Rapid.RapidEditorForm.Execute(simpleCustomIndicator);
                return;
            }

            var coloringIndicator = indicator as ColoringIndicator;
            if (coloringIndicator != null)
            {
                Custom.Dialogs.Rapid.RapidEditorForm.Execute(coloringIndicator);
                return;
            }

            if (indicator != null && indicator.GetType().Assembly == typeof (Indicator).Assembly)
            {
                Custom.Dialogs.Rapid.RapidEditorForm.Execute(indicator);
                return;
            }

            Custom.Dialogs.Rapid.RapidEditorForm.Execute();
        }

        private void actManageStrategies_Click(object sender, EventArgs e)
        {
            ManageStrategiesDialog.Show(StrategyHost);
        }

        private void actBackTest_Click(object sender, EventArgs e)
        {
            // Back-testing needs a host and more than one bar in its master main series. Otherwise
            // the click does nothing.
            if (StrategyHost != null && StrategyHost.MasterSeries.MainSeries.Count > 1)
            {
                BackTestPanel.BackTest(StrategyHost.Config, StrategyHost, false);
            }
        }

        /// <summary>
        /// Server switches to Simulation, and any other mode switches to Server. The host is
        /// restarted so the new mode takes effect.
        /// </summary>
        private void actAutoTrading_Click(object sender, EventArgs e)
        {
            if (StrategyHost.Config.ExecutionMode == Custom.Strategy.ExecutionMode.Server)
            {
                StrategyHost.Config.ExecutionMode = Custom.Strategy.ExecutionMode.Simulation;
            }
            else
            {
                StrategyHost.Config.ExecutionMode = Custom.Strategy.ExecutionMode.Server;
            }

            StrategyHost.Restart();
        }

        private void actShowIndicatorStore_Click(object sender, EventArgs e)
        {
            BRIRETO.WinForms.Docking.ViewManager.Manager.Activate<IndicatorStorePanel>();
        }

        #endregion

        #region EQUITIES

        /// <summary>
        /// Disables all contract-based actions when there is no contract. Rolling is allowed only
        /// for futures and options, and the options chain only when the contract has options.
        /// </summary>
        void UpdateEquitiesActions()
        {
            actShowTimeAndSales.Enabled = Contract != null;
            actHistoricalQuotes.Enabled = Contract != null;
            actRollForward.Enabled = actRollBackward.Enabled = Contract != null && (Contract.IsFuture || Contract.IsOption);
            actOptionsChain.Enabled = Contract != null && Contract.HasOptions;
        }

        private void actHistoricalQuotes_Click(object sender, EventArgs e)
        {
            BRIRETO.Clients.WinForms.Panels.HistoricalQuotesDialog.Execute(Contract);
        }

        private void actShowTimeAndSales_Click(object sender, EventArgs e)
        {
            BRIRETO.Clients.WinForms.Panels.TickStreamPanel.Execute(Contract);
        }

        private void actOptionsChain_Click(object sender, EventArgs e)
        {
            BRIRETO.Clients.WinForms.Panels.OptionsChainPanel.CreatePopup(Contract);
        }

        #endregion
    }
}
