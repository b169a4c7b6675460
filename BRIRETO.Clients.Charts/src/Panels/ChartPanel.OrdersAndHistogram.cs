/*
 * Builds and sends chart orders, keeps the toolbar's quantity, position and P/L fields current,
 * and manages the side histogram panels for the partial ChartPanel class. Market clicks go through
 * CreateDraft and SendMarketOrder, then either straight to Hub.Orders or into SendBracketOrder.
 * SendBracketOrder either runs the selected custom strategy or adds take-profit and stop-loss
 * drafts before sending the chain. Traced orders live in _tracingService, which feeds order
 * cancelling and highlight hit-testing. Order fields come from DomOptions, which SetOptions
 * replaces before UpdatePosition redraws the position and P/L text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Controls;
using BRIRETO.Clients.Charts.Custom.Strategy;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TradeMode;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Strategy;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;
using IStrategyContext = BRIRETO.Domain.OrderStrategies.IStrategyContext;
using UIResources = BRIRETO.WinForms.Classes.Resources;
using StrategyOrder = BRIRETO.Clients.WinForms.Classes.Strategy.StrategyOrder;

namespace BRIRETO.Clients.Charts.Panels
{
    public partial class ChartPanel : BasePanel, IManualDropView
    {
        /// <summary>
        /// Fills a new-order draft from DomOptions: side from isBuy, start and end times converted
        /// from relative to real time, and iceberg data only for iceberg orders. The account is
        /// assigned after construction through Hub.Orders.SetAccount.
        /// </summary>
        private UINewOrderDraft CreateDraft(bool isBuy, int qty, OrderType type, bool isClosing)
        {
            var draft = new UINewOrderDraft
            {
                Side = APITools.GetSide(isBuy),
                Flags = DomOptions.Flags,
                Start = TimePicker.ConvertRelatedToRealTime(DomOptions.OrderReleaseRelatedTime),
                End = TimePicker.ConvertRelatedToRealTime(DomOptions.GetOrderCancelTime(DomOptions)),
                Quantity = qty,
                Type = type,
                Comments = "Chart",
                IcebergData = type == OrderType.Iceberg ? new IcebergData(DomOptions.DripQty) : null,
                Contract = _tracingService.Contract
            };
            Hub.Orders.SetAccount(draft, AccountOrBlock);
            return draft;
        }

        /// <summary>
        /// Signed volume of the average position, or 0 when there is none; IsClosing reads a
        /// negative value as short and a positive one as long.
        /// </summary>
        private int CurPos => AvgPos?.Volume ?? 0;

        /// <summary>
        /// True when the order would reduce the position: buying while short or selling while long.
        /// Example: CurPos -3 with buy gives true; a flat position gives false for both sides.
        /// </summary>
        private bool IsClosing(bool buy)
        {
            return CurPos < 0 && buy || CurPos > 0 && !buy;
        }

        /// <summary>
        /// Exit orders go to Hub.Orders as one plain market draft. Other orders go through
        /// SendBracketOrder, with the ask as reference price for buys, the bid for sells, and a
        /// position of 0.
        /// </summary>
        private void SendMarketOrder(bool Buy, int Qty, bool exit, bool reverse)
        {
            var draft = CreateDraft(Buy, Qty, OrderType.Market, !reverse && IsClosing(Buy));
            if (exit)
            {
                Hub.Orders.SendOrder(draft);
                return;
            }
            SendBracketOrder(Buy ? Profile.MasterSeries.ContractInfo.AskPrice : Profile.MasterSeries.ContractInfo.BidPrice,
                new TracedOrder(_tracingService, draft, OrderLinkedType.Main),
                0);
        }

        private void SendBracketOrder(double Price, TracedOrder order, int curpos)
        {
            // A zero-quantity order sends nothing.
            if (order.Qty == 0) return;
            var orders = new List<TracedOrder> {order};
            // Only new-order drafts can carry brackets or a strategy; any other draft type is
            // dropped here without sending.
            if (order.OrderDraft is not UINewOrderDraft draft)
                return;

            // Converts the draft to a trailing type before the strategy or bracket code reads it,
            // so both see the final order type.
            PopulateTrailingStop(draft);
            // When the strategy action is checked and enabled and a strategy is set, the strategy
            // replaces the bracket path and the method returns without calling SendChain.
            if (actStrategy.Checked && actStrategy.Enabled && _strategyUiHost.CustomStrategy != null)
            {
                if (Hub.Orders.ConfirmOrders($"Strategy {_strategyUiHost.CustomStrategy}", new UIOrderDraft[] { draft }))
                {
                    IStrategyContext context = _strategyUiHost.CustomStrategy.Execute(draft);
                    // The result is kept only when every strategy order has a non-negative ID and
                    // no pending commands. Otherwise nothing is traced and the preview orders
                    // stay.
                    if (context != null && !context.Orders.Any(o => o.ID < 0 || o.HasPendingCommands))
                    {
                        // The main traced order is bound to the order stored under "root" in the
                        // context, and is added to tracing only when that order exists.
                        order.Order = (context["root"] as StrategyOrder)?.Order;
                        if (order.Order != null)
                            _tracingService.Add(orders);
                        ClearPreviewOrders();
                    }
                }
                return;
            }
            else
            {
                // CreateLinkedDrafts yields an optional pair of optional drafts; each present one
                // is appended, so the chain is main, then take profit, then stop loss.
                BracketOrdersManager.CreateLinkedDrafts(Price, draft, curpos, DomOptions).IfSome(drafts =>
                {
                    var (takeProfitOrderDraft, stopLossOrderDraft) = drafts;
                    takeProfitOrderDraft.IfSome(ld => orders.Add(new TracedOrder(_tracingService, ld, OrderLinkedType.TakeProfit)));
                    stopLossOrderDraft.IfSome(sd => orders.Add(new TracedOrder(_tracingService, sd, OrderLinkedType.StopLoss)));
                });
            }
            SendChain(orders, false);
        }

        /// <summary>
        /// Only stop and stop-limit drafts are converted, and only when trailing stops are enabled.
        /// STPLMT picks the trailing stop-limit type, and the trail is anchored at the master
        /// series' last close with the configured delta.
        /// </summary>
        private void PopulateTrailingStop(UINewOrderDraft draft)
        {
            if (DomOptions.TrailingStop)
            {
                if (draft.Type == OrderType.Stop || draft.Type == OrderType.StopLimit)
                {
                    draft.Type = DomOptions.STPLMT ? OrderType.TrailingStopLimit : OrderType.StopTrailing;
                    Hub.Orders.SetTrailingStopData(draft, Profile.MasterSeries.LastClose, DomOptions.TrailingStopDelta);
                }
            }
        }

        /// <summary>
        /// Matches traced orders that are live and not read-only, filtered by side.
        /// HasWorkingOrders passes true for both sides, which matches every such order.
        /// </summary>
        private bool NeedCancel(bool buy, bool sell) => _tracingService.OrderList.Any(order => order.Order != null && !order.Order.IsReadOnly && (order.Order.Side.IsBuySide() == buy || !order.Order.Side.IsBuySide() == sell));

        private void CancelAll(bool buy, bool sell)
        {
            // Orders are collected first so the confirmation can show how many will be cancelled.
            // If it is declined, nothing is cancelled.
            var list = _tracingService.OrderList.Where(order => order.Order != null && !order.Order.IsReadOnly && (order.Order.Side.IsBuySide() == buy || !order.Order.Side.IsBuySide() == sell)).Select(order => order.Order).ToList();
            if (!DOMPanel.Confirm(FindForm(), list.Count))
                return;
            list.ForEach(order => Orders.CancelOrder(order.ID));
        }

        /// <summary>
        /// Flattens the position, or reverses it when reverse is set. Example: long 5 sends a
        /// market sell of 5 to exit, then, for a reverse, another sell of 5 through the bracket
        /// path, ending short 5. Both orders use the volume captured in pos before anything is
        /// sent.
        /// </summary>
        private void ChangePosition(bool reverse)
        {
            VolPrice pos = AvgPos;          
            if (pos == null) return;
            if (pos.Volume == 0) return;
            // Working orders are cancelled first when the option for this action is on.
            if ((DomOptions.CancelWOonExitAll && !reverse) || (DomOptions.CancelWOonReverse && reverse))
                CancelAll(true, true);
            SendMarketOrder(pos.Volume < 0, Math.Abs(pos.Volume), true, false);
            if (reverse)
                SendMarketOrder(pos.Volume < 0, Math.Abs(pos.Volume), false, true);
        }

        private bool HasWorkingOrders()
        {
            return NeedCancel(true, true);
        }

        /// <summary>
        /// One quantity step is the account's minimum quantity, times the strategy quantity when
        /// the strategy action is checked, and never below 1. Example: MinQty 2 and StrategyQty 3
        /// give 6. A null account falls back to DefaultQty.
        /// </summary>
        private int GetQtyIncrement(IAccountOrBlock account)
        {
            if (account == null)
                return DefaultQty;
            return Math.Max(1, account.MinQty * (actStrategy.Checked ? _strategyUiHost.StrategyQty : 1));
        }

        private void UpdateQty()
        {
            UpdateQty(UpdateQtyMode.KeepValue, false);
        }

        /// <summary>
        /// Without an account the editor is left unchanged.
        /// </summary>
        private void UpdateQty(UpdateQtyMode mode, bool suppressEvents)
        {
            if (_accountOrBlock == null)
                return;

            tsQtyEditor.Increment = GetQtyIncrement(_accountOrBlock);
            decimal maxQty = AssetClassConditions.GetPolicy(Contract).MaxSupportedQuantity;
            // The maximum is the increment times the asset policy's maximum quantity; the division
            // test avoids decimal overflow, and the result is clipped to int range. Example:
            // increment 5 and policy maximum 1000 give 5000.
            var a = decimal.MaxValue / tsQtyEditor.Increment > maxQty ? 
                tsQtyEditor.Increment * maxQty: 
                decimal.MaxValue;
            var b = (int)Math.Min(int.MaxValue, a);
            tsQtyEditor.Maximum = b;
            // KeepValue snaps the current value to the new increment, and ResetToIncrement sets
            // exactly one step. Any other mode updates only the increment and maximum.
            if (mode == UpdateQtyMode.KeepValue)
            {
                SetQty(tsQtyEditor.Value, suppressEvents);
            }
            else if (mode == UpdateQtyMode.ResetToIncrement)
            {
                SetQty(tsQtyEditor.Increment, suppressEvents);
            }
        }

        private void SetQty(int number)
        {
            SetQty(number, false);
        }

        /// <summary>
        /// Rounds the value to the nearest multiple of the increment, using DefaultQty for negative
        /// input, and caps it at Maximum. Example with increment 5: 7 gives 1.4, rounded to 1, so
        /// 5, and 8 gives 10. Math.Round rounds halves to even, so 25 with increment 10 gives 20. A
        /// value below half a step, such as 2, becomes 0.
        /// </summary>
        private void SetQty(int number, bool suppressEvents)
        {
            try
            {
                int newValue;
                if (number >= 0)
                {
                    newValue = (int)Math.Round(1.0 * number / tsQtyEditor.Increment) * tsQtyEditor.Increment;
                }
                else
                {
                    newValue = (int)Math.Round(1.0 * DefaultQty / tsQtyEditor.Increment) * tsQtyEditor.Increment;
                }

                // Unhooking txtQty_TextChanged lets the value change without raising the editor's
                // change handler; it is hooked again right after.
                if (suppressEvents)
                    tsQtyEditor.Changed -= txtQty_TextChanged;
                tsQtyEditor.Value = Math.Min(tsQtyEditor.Maximum, newValue);
                if (suppressEvents)
                    tsQtyEditor.Changed += txtQty_TextChanged;
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// The chart is repainted when a previous highlight was cleared or a new order is under the
        /// cursor.
        /// </summary>
        private void FindHighlightedBox(TracedOrder Order, int X, int Y)
        {
            bool invalidate = ResetHighlightedBox();
            invalidate |= AssignHighlightedBox(Order, X, Y);
            if (invalidate)
                ChartControl.InvalidateAll();
        }

        private bool ResetHighlightedBox()
        {
            if (_highlightedOrder == null)
                return false;
            _highlightedOrder.HighlightedBox = TracedOrderBox.None;
            return true;
        }

        /// <summary>
        /// Qty is tested before Modify, but Cancel and Edit are tested on their own afterwards, so
        /// the last match wins, with Edit above Cancel. Any non-null order returns true even when
        /// the point hits no box.
        /// </summary>
        private bool AssignHighlightedBox(TracedOrder Order, int X, int Y)
        {
            _highlightedOrder = Order;
            if (_highlightedOrder == null)
                return false;
            var p = new Point(X, Y);
            if (_highlightedOrder.QtyRect.Contains(p))
            {
                _highlightedOrder.HighlightedBox = TracedOrderBox.Qty;
            }
            else if (_highlightedOrder.ModifyRect.Contains(p))
            {
                _highlightedOrder.HighlightedBox = TracedOrderBox.Price;
            }
            if (_highlightedOrder.CancelRect.Contains(p))
            {
                _highlightedOrder.HighlightedBox = TracedOrderBox.Cancel;
            }
            if (_highlightedOrder.EditRect.Contains(p))
            {
                _highlightedOrder.HighlightedBox = TracedOrderBox.Edit;
            }
            return true;
        }

        /// <summary>
        /// Stores the new options, refreshes the position text, and syncs the P/L mode selector.
        /// The P/L label and box are hidden only in Hide mode.
        /// </summary>
        private void SetOptions(DomOptions newoptions)
        {
            DomOptions = newoptions;
            DomOptions.Set(DomOptions, true);
            UpdatePosition();
            actPnlMode.SelectedCase = DomOptions.PnLShowMode;
            tstbPnL.Visible = tslPLCap.Visible = (DomOptions.PnLShowMode != PnLShowMode.Hide);
        }

        /// <summary>
        /// Does nothing until both a contract and an account or block are set.
        /// </summary>
        private void UpdatePosition()
        {
            if (Contract == null || AccountOrBlock == null)
                return;

            tslPLCap.Text = DomOptions.OpenPnL ? UIResources.Localize("Open P/L:") : UIResources.Localize("Total P/L:");

            double pnl = 0, price = 0, contractSize;
            IPositionWrapper ourpos = AccountOrBlock.AvgPositions.GetPosition(Contract.PositionContract);
            if (ourpos != null)
            {
                // Currency figures are used when CurrencyPnL is set or the mode is not Currency;
                // otherwise the plain OTE or gain is used. OpenPnL chooses open rather than total
                // P/L.
                pnl = DomOptions.CurrencyPnL || DomOptions.PnLShowMode != PnLShowMode.Currency
                          ? DomOptions.OpenPnL ? ourpos.CurrencyOTE : ourpos.CurrencyGain
                          : DomOptions.OpenPnL ? ourpos.OTE : ourpos.Gain;

                contractSize = ourpos.ContractSize;
            }
            else
            {
                contractSize = Contract.ContractSize;
            }
            int net = 0;
            if (ourpos?.Net != null)
            {
                net = ourpos.Net.Volume;
                price = ourpos.Net.Price;
            }

            // Shows "net @ average price", or "0" when flat; short positions are drawn in red.
            tstbPos.Text = net != 0 ? $"{net} @ {GlobalConfig.AvgCustomPriceFormat.PriceToString(Contract, price)}" : "0";
            tstbPos.ForeColor = net >= 0 ? Color.Black : Color.Red;
            UpdateTTTextBox(tstbPos);

            // This money text is final only for Currency mode. The Points and Ticks cases below
            // overwrite it.
            tstbPnL.Text = DomOptions.CurrencyPnL ? pnl.ToString("#,0.00") + " " + Contract.Currency.Name : MoneyFuncs.ToString(AccountOrBlock.TotalBalance.Currency.Name, pnl);
            tstbPnL.ForeColor = pnl >= 0 ? Color.Black : Color.Red;

            UpdateTTTextBox(tstbPnL);
            switch (DomOptions.PnLShowMode)
            {
                case PnLShowMode.Points:
                {
                    // A zero contract size would divide by zero, so the text is left empty.
                    if (contractSize == 0)
                        tstbPnL.Text = string.Empty;
                    else
                    {
                        double points = pnl / contractSize;
                        tstbPnL.Text = UIResources.Localize("{0} pts", Contract.PriceToString(points));
                    }

                    break;
                }

                case PnLShowMode.Ticks:
                {
                    if (contractSize == 0 || Contract.TickSize == 0)
                        tstbPnL.Text = string.Empty;
                    else
                    {
                        // Example: P/L 250, contract size 50 and tick size 0.25 give 250 / 50 = 5
                        // points, then 5 / 0.25 = 20 ticks.
                        int ticks = (int)Math.Round(pnl / contractSize / Contract.TickSize);
                        tstbPnL.Text = UIResources.Localize("{0} ticks", ticks);
                    }

                    break;
                }
            }

            // Repaints for the average-price line only when it is enabled and the price or net has
            // changed. The cached values are updated even when the price is outside the Y axis
            // range, so an off-screen change causes no later repaint.
            if (TradingChartConfig.AvgPriceVisible && (!GFTools.EqualDouble(_lastAvgPrice, price) || _lastNet != net))
            {
                _lastAvgPrice = price;
                _lastNet = net;
                AxisY axis = Profile.MasterSeries.MainSeries.AxisY;
                // A flat position also repaints, to clear the line.
                if (axis.Minimum <= price && price <= axis.Maximum || net == 0)
                    ChartControl.InvalidateAll(true);
            }
        }

        private void UpdateTTTextBox(ToolStripTextBox ttb)
        {
            // Text width is rounded up to the next 10 pixels, so 73 becomes 80.
            int width = (int)Math.Ceiling(TextRenderer.MeasureText(ttb.Text, ttb.Font).Width / 10.0) * 10;

            // Vertical toolbars keep the box at least 80 pixels wide without invalidating.
            // Horizontal ones use the exact width and relayout the strip.
            if (toolStripTrading.Orientation == Orientation.Vertical)
            {
                if (ttb.Width != width)
                {
                    ttb.Width = Math.Max(80, width);
                }
            }
            else
            {
                if (ttb.Width != width)
                {
                    ttb.Width = width;
                    toolStripTrading.Invalidate(true);
                }
            }
        }

        /// <summary>
        /// Sources on the left axis need the left panel, and sources on any other axis need the
        /// right panel. A panel is built or torn down only when its current visibility differs from
        /// what is needed, so existing histogram controls are kept.
        /// </summary>
        private void ShowHistogram()
        {
            bool forPanel2 = false;
            bool forPanel1 = false;
            foreach (HistoryTimeSeries series in Profile.Sources)
            {
                if (series.HistogramAxis == AxisType.Left)
                    forPanel1 = true;
                else
                    forPanel2 = true;
            }
            bool panel2 = !splitHistogram.Panel2Collapsed;
            if (panel2 ^ forPanel2)
            {
                if (panel2)
                {
                    DisposeChildrenControls(splitHistogram.Panel2.Controls);
                    splitHistogram.Panel2Collapsed = true;
                }
                else
                {
                    CreateHistogram(splitHistogram.Panel2, AxisType.Right);
                    splitHistogram.Panel2Collapsed = false;
                }
            }
            bool panel1 = !splitHistogramLeft.Panel1Collapsed;
            if (panel1 ^ forPanel1)
            {
                if (panel1)
                {
                    DisposeChildrenControls(splitHistogramLeft.Panel1.Controls);
                    splitHistogramLeft.Panel1Collapsed = true;
                }
                else
                {
                    CreateHistogram(splitHistogramLeft.Panel1, AxisType.Left);
                    splitHistogramLeft.Panel1Collapsed = false;
                }
            }
        }

        /// <summary>
        /// The control follows ChartControl on the given axis side, fills its panel, and shares the
        /// histogram context menu.
        /// </summary>
        private void CreateHistogram(SplitterPanel splitterPanel, AxisType axisType)
        {
            var control = new HistogramChartControl();
            control.Initialize(ChartControl, axisType);
            control.Dock = DockStyle.Fill;
            control.ContextMenuStrip = menuHistogram;
            splitterPanel.Controls.Add(control);
        }

        /// <summary>
        /// In WinForms, disposing a control removes it from its parent's collection, so the loop
        /// runs from the end to keep the indices valid.
        /// </summary>
        private void DisposeChildrenControls(Control.ControlCollection controlCollection)
        {
            for (int i = controlCollection.Count - 1; i >= 0; i--)
            {
                controlCollection[i].Dispose();
            }
            controlCollection.Clear();
        }

        private void HideHistogram()
        {
            splitHistogram.Panel2Collapsed = true;
            DisposeChildrenControls(splitHistogram.Panel2.Controls);

            splitHistogramLeft.Panel1Collapsed = true;
            DisposeChildrenControls(splitHistogramLeft.Panel1.Controls);
        }

        /// <summary>
        /// Runs only while histograms are visible. When a shown panel's first control reports
        /// Empty, ShowHistogram re-evaluates both panels, and that collapses a panel only if no
        /// source uses its axis any more.
        /// </summary>
        private void CheckHistogramVisibility()
        {
            if (!HistogramVisible)
                return;
            if (!splitHistogramLeft.Panel1Collapsed && splitHistogramLeft.Panel1.Controls.Count > 0 && splitHistogramLeft.Panel1.Controls[0] is HistogramChartControl leftControl && leftControl.Empty)
            {
                ShowHistogram();
                return;
            }
            if (!splitHistogram.Panel2Collapsed && splitHistogram.Panel2.Controls.Count > 0 && splitHistogram.Panel2.Controls[0] is HistogramChartControl rightControl && rightControl.Empty)
                ShowHistogram();
        }

        /// <summary>
        /// Re-raises the runner's event from the panel, passing the original sender.
        /// </summary>
        private void RealTimeRunnerOnStrategyChanged(object sender, IStrategy strategy)
        {
            StrategyChanged?.Invoke(sender, strategy);
        }

        private void StrategiesOnListChanged(BaseExtList<IStrategy> sender, ListEventArgs<IStrategy> args)
        {
            StrategyListChanged?.Invoke(sender, args);
        }

        private void StrategyHostOnStrategiesLoaded(object sender, EventArgs args)
        {
            StrategiesLoaded?.Invoke(sender, args);
        }

        /// <summary>
        /// Any existing host is disposed first. A new one is created only when status is shown and
        /// a contract, a master series and a signal annotation provider for the chart are all
        /// present.
        /// </summary>
        private void UpdateStrategyHost()
        {
            if (StrategyHost != null)
            {
                StrategyHost.Dispose();
                StrategyHost = null;
            }
            if (ShowStatus && Contract != null && Profile?.MasterSeries != null && Host.GetSignalAnnotationProvider(ChartControl) != null)
            {
                StrategyHost = new Host(this, StaticAccess.StrategyRebuiltEvent);
            }
        }

        /// <summary>
        /// Runs under SyncRoot. Trading teardown happens on both dispose paths, while the
        /// unsubscribe, the number pad and the components are handled only when disposing; the base
        /// class is disposed last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            lock (SyncRoot)
            {
                DisposeTradingRelated(disposing);
                if (disposing)
                {
                    ChartControl.ProfileChanged -= chart_ProfileChanged;

                    if (_numberPad != null)
                    {
                        awcNumpad.Close();
                    }

                    if (components != null)
                    {
                        components.Dispose();
                    }
                }

                base.Dispose(disposing);
            }
        }
    }
}
