/*
 * Mirrors the client's working orders onto the price ladder and turns ladder actions into order
 * drafts. UpdateOrder and RebuildOrders filter orders with CheckOrder and CheckHeldOrder, then
 * pass them through ProcessOrder and CheckVersions into price-indexed OrderCell entries in
 * DOMList.LeftOrders (buy) or RightOrders (sell). Quantities held by strategies go into separate
 * phantom lists, and after every rebuild the header totals are refreshed and the list is
 * repainted. OCO and OSO take two clicks: the first draft and its price index wait in
 * _OCOOrder/_OSOOrder until a second click sends the pair or ClearOCO/ClearOSO drops it. Modify
 * and cancel actions work on the ladder's current selection of order cells.
 */
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Orders.Versions;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PanelAccessibility;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Values;
using BRIRETO.Domain.Strategies;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.SPHeader;
using SimpleInjector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Strategy.Management;
using BRIRETO.Domain.OrderStrategies;
using static BRIRETO.Clients.WinForms.Classes.Global.Global;
using Thread = System.Threading.Thread;
using TimePicker = BRIRETO.Clients.WinForms.Controls.TimePicker;

namespace BRIRETO.Clients.WinForms.Panels.Dom
{
    public partial class DOMPanel : BasePanel
    {
        /// <summary>
        /// Rebuilds both header rows from DOMList.Columns, one top/bottom section pair per column.
        /// The BuyOrder and Ask columns get no section of their own. Their width is carried in x
        /// and added to the next column's section. For example, BuyOrder 40 wide followed by Bid 60
        /// wide gives a single "Bid" section 100 wide.
        /// </summary>
        private void ResizeHeaders()
        {
            // A negative left column width means the list has no usable layout yet, so the headers
            // are left as they are.
            if (DOMList.LeftColumnWidth < 0) return;

            hdrTop.Sections.Clear();
            hdrBottom.Sections.Clear();

            // The bid/ask totals are read before the sections are recreated, so they reappear on
            // the new bottom sections without recomputing stats.
            var totalBids = _sectionBids != null ? _sectionBids.Text : "";
            var totalAsks = _sectionAsks != null ? _sectionAsks.Text : "";

            var x = 0;
            // Reset so that _sectionHist stays null when no Histogram column is present.
            _sectionHist = null;

            foreach (DOMColumnInfo col in DOMList.Columns)
            {
                if (col.Column == DOMColumn.BuyOrder || col.Column == DOMColumn.Ask)
                {
                    // Remember the width so it is added to the section built for the following
                    // column.
                    x = col.Width;
                    continue;
                }

                var top = new HeaderSection();
                var bottom = new HeaderSection();
                top.OwnerDraw = bottom.OwnerDraw = true;
                top.SortMark = bottom.SortMark = HeaderSectionSortMarks.NoSort;
                top.Width = bottom.Width = col.Width + x;

                var topText = "";
                var botText = "";

                switch (col.Column)
                {
                    case DOMColumn.BuyOrder:
                    case DOMColumn.Bid:
                        topText = Resources.Localize("Bid");
                        botText = totalBids;
                        // The stored reference now points at the section actually shown, so
                        // CalculateOrdersStats writes its text where it is visible.
                        _sectionBids = bottom;
                        break;
                    case DOMColumn.Ask:
                    case DOMColumn.SellOrder:
                        topText = Resources.Localize("Ask");
                        botText = totalAsks;
                        _sectionAsks = bottom;
                        break;
                    case DOMColumn.Center:
                        topText = "t";
                        botText = "u";
                        break;
                    case DOMColumn.Histogram:
                        topText = Resources.Localize("Vol");
                        botText = "";
                        _sectionHist = bottom;
                        break;
                }

                top.Text = topText;
                bottom.Text = botText;
                top.Tag = bottom.Tag = col.Column;
                hdrTop.Sections.Add(top);
                hdrBottom.Sections.Add(bottom);
                // The carried width applies to one section only.
                x = 0;
            }

            hdrTop.Refresh();
            hdrBottom.Refresh();
        }

        /// <summary>
        /// Selects working orders on this panel's account or block and contract that belong to a
        /// strategy but are not its root, and whose state is still below Filled. These orders feed
        /// the phantom cells rather than the order cells.
        /// </summary>
        private bool CheckHeldOrder(global::BRIRETO.Api.Orders.IOrder order)
        {
            if (order.ID.IsWorkingID)
            {
                if (Hub.AccountOrBlockFilter(Account, order.Account, order.AllocationBlock))
                {
                    if (order.Contract.ID == Contract?.ID)
                    {
                        if (order.Strategy != null && !Equals(order.Strategy.RootOrder, order))
                        {
                            return order.CurrentState < OrderState.Filled;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Selects orders that get a real order cell. The account filter is tested against the
        /// parent order when one exists. Only orders without sub-orders qualify. A strategy order
        /// qualifies only if it is the root or has reached Filled or a later state. For a non-root
        /// strategy order on this contract, CheckHeldOrder covers the states before Filled and this
        /// method covers the rest.
        /// </summary>
        private bool CheckOrder(global::BRIRETO.Api.Orders.IOrder order)
        {
            if (order.ID.IsWorkingID)
            {
                if (Hub.AccountOrBlockFilter(Account, (order.ParentOrder ?? order).Account, (order.ParentOrder ?? order).AllocationBlock))
                {
                    if (order.Contract.ID == Contract?.ID)
                    {
                        if (order.SubOrders == null || order.SubOrders.Count == 0)
                        {
                            return (order.Strategy == null || Equals(order.Strategy.RootOrder, order) || order.CurrentState >= OrderState.Filled);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Accepted orders refresh their cells and the totals. Held-only orders skip the cells but
        /// still rebuild the phantoms. Any other order is ignored without repainting.
        /// </summary>
        private void UpdateOrder(global::BRIRETO.Api.Orders.IOrder order)
        {
            if (this.CheckOrder(order))
            {
                this.ProcessOrder(order);
                this.CalculateOrdersStats();
            }
            else if (!this.CheckHeldOrder(order))
            {
                return;
            }
            this.RebuildStrategyOrders();
            this.DOMList.Invalidate();
        }

        /// <summary>
        /// Takes the parent out of the cell at every version's price, on the side list chosen by
        /// the parent's own side. An order with no parent does nothing.
        /// </summary>
        private void RemoveParentOrder(global::BRIRETO.Api.Orders.IOrder order)
        {
            var parent = order.ParentOrder;
            if (parent == null) return;
            var list = parent.IsBuySide ? this.DOMList.LeftOrders : this.DOMList.RightOrders;
            foreach (IVersion version in parent.Versions)
            {
                // A version without a price is looked up at price 0.
                this.RemoveOrderFromCell(list, parent, version.Price.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Full rebuild from every order the client holds. Stats and phantoms are computed once
        /// after the loop instead of once per order.
        /// </summary>
        private void RebuildOrders()
        {
            this.DOMList.LeftOrders.Clear();
            this.DOMList.RightOrders.Clear();

            foreach (global::BRIRETO.Api.Orders.IOrder order in this.Client.Orders.Get())
            {
                if (this.CheckOrder(order))
                {
                    this.ProcessOrder(order);
                }
            }

            this.CalculateOrdersStats();
            this.RebuildStrategyOrders();
            this.DOMList.Invalidate();
        }

        /// <summary>
        /// Sums strategy quantities per price index: positive quantities go to the left phantoms,
        /// negative ones to the right. For example, +2 and +3 at the same price make one left cell
        /// of 5.
        /// </summary>
        private void RebuildStrategyOrders()
        {
            this.DOMList.LeftPhantoms.Clear();
            this.DOMList.RightPhantoms.Clear();

            foreach (var item in this.GetStrategyPhantomOrders())
            {
                // Zero quantities are skipped so that no empty phantom cell is created.
                if (item.Quantity == 0) continue;
                var num = this.DOMList.GetPriceIndex(item.Price);
                var list = item.Quantity > 0 ? this.DOMList.LeftPhantoms : this.DOMList.RightPhantoms;
                if (list.ContainsKey(num))
                {
                    ((PhantomCell)list[num]).Add(item.Quantity);
                }
                else
                {
                    list[num] = new PhantomCell(item.Quantity);
                }
            }
        }

        /// <summary>
        /// A lazy iterator, so Client.Orders.Get() runs when RebuildStrategyOrders enumerates it.
        /// Final-state orders add nothing. A held order adds one item built from its own side,
        /// quantity and price. An accepted order adds whatever StrategyManager returns for it.
        /// </summary>
        private IEnumerable<OrderItem> GetStrategyPhantomOrders()
        {
            foreach (var order in this.Client.Orders.Get())
            {
                if (order.IsFinalState) continue;
                if (this.CheckHeldOrder(order))
                {
                    yield return new OrderItem(order.Side.ToOrderStrategies(), order.Quantity, order.Price.GetValueOrDefault());
                }

                if (this.CheckOrder(order))
                {
                    foreach (var orderItem in StrategyManager.Instance.GetOrders(order))
                    {
                        yield return orderItem;
                    }
                }
            }
        }

        private void ProcessOrder(global::BRIRETO.Api.Orders.IOrder order)
        {
            var list = order.IsBuySide ? this.DOMList.LeftOrders : this.DOMList.RightOrders;
            this.CheckVersions(list, order);
        }

        private bool IsFlat => this.CurPos == 0;

        /// <summary>
        /// True when an order would shrink the position: a buy while short or a sell while long. It
        /// is false when flat.
        /// </summary>
        private bool IsClosing(bool buy) => (this.CurPos < 0 & buy) || (this.CurPos > 0 && !buy);

        /// <summary>
        /// The bracket reference price is the ask for buys and the bid for sells. With reverse set,
        /// the bracket manager is given a position of 0 instead of the current one.
        /// </summary>
        private void SendMarketOrder(bool buy, int qty, bool reverse, bool time)
        {
            var draft = this.CreateDraft(buy, qty, OrderType.Market, time);
            this.SendBracketOrder((double)(buy ? this.DOMList.AskPrice : this.DOMList.BidPrice), draft, reverse ? 0 : this.CurPos);
        }

        /// <summary>
        /// A plain market order without brackets, confirmation or release/cancel times, sent
        /// directly through SendCompleteOrder.
        /// </summary>
        private void SendExitOrder(bool buy, int qty)
        {
            var draft = this.CreateDraft(buy, qty, OrderType.Market, false);
            this.SendCompleteOrder(draft);
        }

        /// <summary>
        /// Builds a new draft for this contract with the panel's flags, then lets the hub assign
        /// the account. Start and End are set only when the caller asks for times and the
        /// release/cancel option is on. Both are converted from the relative settings into real
        /// times.
        /// </summary>
        private UINewOrderDraft CreateDraft(bool isBuy, int qty, OrderType type, bool time)
        {
            var draft = new UINewOrderDraft
            {
                Contract = this.Contract,
                Side = APITools.GetSide(isBuy),
                Quantity = qty,
                Type = type,
                Comments = "DOM",
                Flags = this.Options.Flags,
            };

            Hub.Orders.SetAccount(draft, this.Account);

            if (time && this.Options.OrderReleaseCancelTimesEnabled)
            {
                draft.End = TimePicker.ConvertRelatedToRealTime(DomOptions.GetOrderCancelTime(this.Options));
                draft.Start = TimePicker.ConvertRelatedToRealTime(this.Options.OrderReleaseRelatedTime);
            }

            return draft;
        }

        /// <summary>
        /// Keeps an order in the cell of an older, non-current version only while that version's
        /// command is still in Unknown state and the order is live and not Replaced. For example,
        /// an order moved from 100 to 101 whose modify command is still Unknown shows in both
        /// cells, and a later call removes it from 100. Every other version's price, the current
        /// one included, is removed first. The current price is then added back if the order is
        /// live. Reversing these two steps would erase an order whose current price matches an
        /// older version.
        /// </summary>
        private void CheckVersions(PricedCellList list, global::BRIRETO.Api.Orders.IOrder order)
        {
            foreach (IVersion version in order.Versions)
            {
                if (!order.IsFinalState && order.CurrentState != OrderState.Replaced && version.ID != order.Versions.Current.ID && version.Command != null && version.Command.State == CommandState.Unknown)
                {
                    this.AddOrderToCell(list, order, version.Price.GetValueOrDefault());
                }
                else
                {
                    this.RemoveOrderFromCell(list, order, version.Price.GetValueOrDefault());
                }
            }

            if (!order.IsFinalState && order.CurrentState != OrderState.Replaced)
            {
                this.AddOrderToCell(list, order, order.Versions.Current.Price.GetValueOrDefault());
            }
        }

        /// <summary>
        /// Creates the OrderCell for the price index on first use. It adds the order if the cell
        /// lacks it and otherwise refreshes the cell, then repaints only that cell.
        /// </summary>
        private void AddOrderToCell(PricedCellList list, global::BRIRETO.Api.Orders.IOrder order, double price)
        {
            var index = this.DOMList.GetPriceIndex(price);

            OrderCell orderCell;
            if (!list.ContainsKey(index))
            {
                list[index] = (orderCell = new OrderCell(price, Options.Colors));
            }
            else
            {
                orderCell = list[index] as OrderCell;
            }

            if (orderCell.ContainsKey(order.ID) == false)
            {
                orderCell.AddOrder(order);
            }
            else
            {
                orderCell.Update();
            }
            this.DOMList.InvalidateCell(index);
        }

        /// <summary>
        /// Does nothing when there is no cell or the order is not in it. Empty cells are removed,
        /// so the list only ever holds cells with orders.
        /// </summary>
        private void RemoveOrderFromCell(PricedCellList list, global::BRIRETO.Api.Orders.IOrder order, double price)
        {
            var index = this.DOMList.GetPriceIndex(price);
            if (!list.ContainsKey(index))
            {
                return;
            }
            var orderCell = (OrderCell)list[index];
            if (!orderCell.ContainsKey(order.ID))
            {
                return;
            }
            orderCell.RemoveOrder(order);
            if (orderCell.Count == 0)
            {
                list.Remove(index);
            }
            this.DOMList.InvalidateCell(index);
        }

        /// <summary>
        /// Skipped when AutoSum is on or the panel is disposed. ResizeHeaders only adds the bid/ask
        /// sections for Bid/Ask columns, so they are appended here again if the bottom header lacks
        /// them.
        /// </summary>
        private void CalculateOrdersStats()
        {
            if (Options.AutoSum || IsDisposed) return;

            if (!hdrBottom.Sections.Contains(_sectionBids)) hdrBottom.Sections.Add(_sectionBids);
            if (!hdrBottom.Sections.Contains(_sectionAsks)) hdrBottom.Sections.Add(_sectionAsks);

            _sectionBids.Text = Options.OrderStats ? GetStats(DOMList.LeftOrders) : "";
            _sectionAsks.Text = Options.OrderStats ? GetStats(DOMList.RightOrders) : "";
        }

        /// <summary>
        /// Sums limit, stop and market quantities over all cells and lists only the nonzero kinds,
        /// in Lmt, Stp, Mkt order. For example, 3 limit and 2 market gives "3 Lmt 2 Mkt " before
        /// localization.
        /// </summary>
        private string GetStats(PricedCellList list)
        {
            string stats = "";
            int lmt = 0, stp = 0, mkt = 0;

            foreach (OrderCell cell in list.Values)
            {
                mkt += cell.MarketQuantity;
                lmt += cell.LimitQuantity;
                stp += cell.StopQuantity;
            }

            if (lmt > 0) stats += Resources.Localize("{0} Lmt ", lmt);
            if (stp > 0) stats += Resources.Localize("{0} Stp ", stp);
            if (mkt > 0) stats += Resources.Localize("{0} Mkt ", mkt);

            return stats;
        }

        private void InitTimer()
        {
            // The timer is added to the components container, so it is disposed with the panel.
            // Its Tick runs on the UI thread every 30 ms.
            _timer = new System.Windows.Forms.Timer(components) { Interval = 30 };
            _timer.Tick += Timer_Tick;
            _timer.Start();
        }

        /// <summary>
        /// Refreshes the action states, position text, P/L text and position price marker from the
        /// averaged position for this contract. It needs both a contract and an account.
        /// </summary>
        private void UpdatePosition()
        {
            if (Contract == null || Account == null) return;
            lbPnL.Text = Resources.Localize(Options.OpenPnL ? "Open P/L:" : "Total P/L:");
            var gain = 0d;

            int pos = 0;
            double avgPrice = 0;

            IPositionWrapper p = Account.AvgPositions.GetPosition(Contract.PositionContract);
            if (p != null)
            {
                // Currency values are used when CurrencyPnL is set or the display mode is not
                // Currency. OpenPnL chooses between open trade equity and total gain.
                if (Options.CurrencyPnL || Options.PnLShowMode != PnLShowMode.Currency)
                    gain = Options.OpenPnL ? p.CurrencyOTE : p.CurrencyGain;
                else
                    gain = Options.OpenPnL ? p.OTE : p.Gain;
            }

            if (p?.Net != null)
            {
                pos = p.Net.Volume;
                avgPrice = p.Net.Price;
            }

            // Exit stays available while working orders remain, even when flat, whereas Reverse
            // needs a position.
            actExit.Enabled = (pos != 0 || this.HasWorkingOrders());
            actReverse.Enabled = pos != 0;
            actBreakeven.Enabled = this.IsBreakevenEnabled;

            this.EnvironmentChangedPrice(avgPrice);

            // GetPositionTimeStr is only reached when pos is nonzero, so the position and its Net
            // are present there.
            tbPos.Text = pos == 0 ? "0" : $"{pos} @ {Global.GlobalConfig.AvgCustomPriceFormat.PriceToString(Contract, avgPrice)}{this.GetPositionTimeStr(p)}";
            tbPos.ForeColor = pos >= 0 ? Color.Black : Color.Red;

            tbPL.Text = Options.CurrencyPnL ? gain.ToString("#,0.00") + " " + Contract.Currency.Name : MoneyToString(gain);
            tbPL.ForeColor = gain > 0 ? Color.Green : (gain < 0 ? Color.Red : SystemColors.ControlText);
            // A long position passes the average price unchanged and any other position passes it
            // negated. For example, short 2 @ 4500 gives -4500. The value is 0 when the PosPrice
            // option is off.
            DOMList.PosPrice.Value = Options.PosPrice ? avgPrice * (pos > 0 ? 1 : -1) : 0.0;
            lbPnL.Visible = tbPL.Visible = !(Options.PnLShowMode == PnLShowMode.Hide);

            // Points and Ticks overwrite the text set above, while Currency and Hide keep it.
            // Example: gain 250 with ContractSize 50 gives 5 pts; with TickSize 0.25 that becomes
            // 20 ticks. A zero size leaves the text blank.
            switch (Options.PnLShowMode)
            {
                case PnLShowMode.Points:
                    if (Contract.ContractSize == 0)
                        tbPL.Text = string.Empty;
                    else
                    {
                        var pnlPTS = gain / Contract.ContractSize;
                        tbPL.Text = Resources.Localize("{0} pts", Contract.PriceToString(pnlPTS));
                    }
                    break;
                case PnLShowMode.Ticks:
                    if (Contract.ContractSize == 0 || Contract.TickSize == 0)
                        tbPL.Text = string.Empty;
                    else
                    {
                        var pnlPTS = gain / Contract.ContractSize;
                        var pnlTicks = (int)Math.Round(pnlPTS / Contract.TickSize);
                        tbPL.Text = Resources.Localize("{0} ticks", pnlTicks);
                    }
                    break;
                case PnLShowMode.Currency:
                    break;
                case PnLShowMode.Hide:
                    break;
            }
            // New label texts can change the required width, so the minimum size is recomputed
            // last.
            RecalcMinSize();
        }

        /// <summary>
        /// Formats with the currency of the account's total balance, not the contract's currency.
        /// </summary>
        private string MoneyToString(double gain) => MoneyFuncs.ToString(Account.TotalBalance.Currency.Name, gain);

        /// <summary>
        /// The list font is initialised first because UpdateMinSize reads DOMList.MinimumSize,
        /// which the docking container then receives.
        /// </summary>
        private void RecalcMinSize()
        {
            DOMList.InitFont();
            UpdateMinSize();
            DockContainer.PropagateMinSize(this);
        }

        /// <summary>
        /// Returns an empty string when the option is off or the position is flat. Otherwise it
        /// returns a leading space plus the position timestamp in local time, using the long time
        /// pattern.
        /// </summary>
        private string GetPositionTimeStr(IPositionWrapper pr)
        {
            if (Options.ShowPositionTime == false)
                return string.Empty;
            if (pr.Net.Volume == 0)
                return string.Empty;
            var timeStr = " ";
            var datetime = pr.Net.Timestamp;
            datetime = datetime.ToLocalTime();
            timeStr += datetime.ToString("T");
            return timeStr;
        }

        /// <summary>
        /// 0 when the contract or account is missing or when no position or net entry exists.
        /// </summary>
        private Int32 CurPos => Contract != null && Account != null ? Account.AvgPositions.GetPosition(Contract.PositionContract)?.Net?.Volume ?? 0 : 0;

        private void UpdateMinSize()
        {
            if (IsDisposed) return;
            // Reading Handle forces the window handles to be created, so the sizes used below are
            // real.
            var _ = Handle;
            _ = DOMList.Handle;
            // The panel's minimum equals its chrome (the size outside the DOM area) plus the
            // list's own minimum, applied separately to width and height.
            MinimumSize = new Size(Width - pnlDOM.ClientSize.Width + DOMList.MinimumSize.Width, tblMain.Height - DOMList.Height + DOMList.MinimumSize.Height);
        }

        private void RaiseSnapshot(IContract contract)
        {
            if (contract == null)
                return;
            _raiseSnapshotEvent.Raise(contract);
        }

        /// <summary>
        /// Builds a limit or stop draft at a ladder price with the quantity from nudQty. A buy stop
        /// below the last price or a sell stop above it is ignored unless an OSO first leg is
        /// pending.
        /// </summary>
        private void SendStopLimitOrder(bool buy, double price, bool limit)
        {
            if (!limit)
            {
                if (buy && price < (double)DOMList.LastPrice && !_OSO)
                    return;

                if (!buy && price > (double)DOMList.LastPrice && !_OSO)
                    return;
            }

            if (nudQty.Value <= 0)
            {
                MessageDialog.AlertLocalized(FindForm(), "Enter order quantity");
                return;
            }

            var orderType = OrderType.Limit;
            // Iceberg applies only when the option is on and the quantity exceeds the drip size.
            if (Options.Iceberg && nudQty.Value > Options.DripQty)
            {
                orderType = OrderType.IcebergLimit;
            }

            var draft = CreateDraft(buy, (int)nudQty.Value, limit ? orderType : OrderType.Stop, true);

            if (limit)
            {
                if (orderType == OrderType.IcebergLimit)
                    draft.SetIcebergData(Options.DripQty);
                else if (InMIT)
                    draft.Type = OrderType.Touched;
            }
            else
            {
                if (Options.STPLMT)
                {
                    draft.Type = OrderType.StopLimit;
                    // The stop-limit's limit price is offset by the factor in the trade direction.
                    // For example, a buy stop at 100 with factor 0.5 gets a limit of 100.5.
                    draft.Price2 = price + Options.STPLMTFactor * (buy ? 1 : -1);
                }

                // Trailing mode replaces the stop type. It becomes TrailingStop when STPLMT is on
                // and TrailingStopMarket otherwise, anchored to the last price.
                if (InTrailingStop)
                {
                    draft.Type = Options.STPLMT ? OrderType.TrailingStop : OrderType.TrailingStopMarket;
                    Hub.Orders.SetTrailingStopData(draft, (double)DOMList.LastPrice, Options.TrailingStopDelta);
                }
            }

            draft.Price = price;

            // OCO takes precedence over OSO. Without either, the order goes out as a bracket based
            // on the current position.
            if (InOCO)
                AddOCOOrder(draft, price);
            else if (InOSO)
                AddOSOOrder(draft, price);
            else
                SendBracketOrder(price, draft, CurPos);
        }

        /// <summary>
        /// Holding Ctrl flips the MIT and trailing-stop options. Ctrl with MIT off means MIT, and
        /// Ctrl with MIT on means not MIT. Shift or the OCO button selects OCO, Alt or the OSO
        /// button selects OSO, and all modes require NoActiveShortcuts.
        /// </summary>
        private bool InMIT => NoActiveShortcuts && ((ModifierKeys & Keys.Control) > 0) ^ Options.MIT;
        private bool InTrailingStop => NoActiveShortcuts && ((ModifierKeys & Keys.Control) > 0) ^ Options.TrailingStop;
        private bool InOCO => NoActiveShortcuts && (((ModifierKeys & Keys.Shift) > 0) || actOCO.Checked);
        private bool InOSO => NoActiveShortcuts && (((ModifierKeys & Keys.Alt) > 0) || actOSO.Checked);
        private bool InStrategy => !InOCO && !InOSO && actStrategy.Checked && actStrategy.Enabled && _strategyHost.CustomStrategy != null;

        /// <summary>
        /// In strategy mode the confirmed draft goes to the custom strategy. Otherwise the bracket
        /// manager either returns linked drafts or none. With none, the single confirmed draft is
        /// raised through SendOrder.
        /// </summary>
        private void SendBracketOrder(double price, UINewOrderDraft draft, int curpos)
        {
            if (InStrategy)
            {
                if (Hub.Orders.ConfirmOrders("Strategy " + _strategyHost.CustomStrategy, draft))
                {
                    _strategyHost.CustomStrategy.Execute(draft);
                }
            }
            else
            {
                _bracketOrdersManager.CreateLinkedDrafts(price, draft, curpos, Options).Match(
                    linkedDrafts =>
                    {
                        var limitDraft = linkedDrafts.Limit.IfNoneUnsafe(() => null);
                        var stopDraft = linkedDrafts.Stop.IfNoneUnsafe(() => null);

                        var legs = (draft.Side.IsBuySide() ? Options.BuyBracket : Options.SellBracket).Legs;

                        // An alert is shown for each leg enabled in the side's bracket settings
                        // that the manager did not produce. The remaining orders are still sent.
                        if (limitDraft == null && (legs & BracketLegs.Limit) != 0)
                        {
                            MessageDialog.Alert(FindForm(), Resources.Localize("The target order was not sent."), Resources.Localize("Bracket order disclaimer"));
                        }

                        if (stopDraft == null && (legs & BracketLegs.Stop) != 0)
                        {
                            MessageDialog.Alert(FindForm(), Resources.Localize("The stop loss order was not sent."), Resources.Localize("Bracket order disclaimer"));
                        }
                        
                        var orderLink = this.CreateLinkedOrdersWrapper(new[] { draft, limitDraft, stopDraft });
                        
                        // Sending requires the negative-reward check to pass and then confirmation
                        // of the non-null drafts, listed as limit, main, stop.
                        if (orderLink.CheckNegativeReward(Options))
                        {
                            if (Hub.Orders.ConfirmOrders("Bracket", new UIOrderDraft[] { limitDraft, draft, stopDraft }.Where(d => d != null).ToArray()))
                            {
                                Hub.Orders.SendLinkedOrders(orderLink.Main, Options.OSOGroupingMethod, orderLink.Linked);
                            }
                        }
                        else
                        {
                            MessageDialog.Alert(FindForm(), Resources.Localize("OSO Warning. Negative reward"));
                        }
                    },
                    () =>
                    {
                        if (Hub.Orders.ConfirmOrders("Bracket", draft))
                        {
                            SendOrder?.Invoke(draft);
                        }
                    }
                );
            }
        }
        
        /// <summary>
        /// Clears Start and End on each non-null draft, so an OSO second leg carries no release or
        /// cancel times.
        /// </summary>
        private static void ClearLinkedOrdersTimes(params UIOrderDraft[] linked)
        {
            linked.Where(draft => draft != null).ForEach(draft =>
            {
                draft.Start = null;
                draft.End = null;
            });
        }

        /// <summary>
        /// The first click stores the draft and its price index and repaints that cell. The second
        /// click confirms and sends both drafts. If the stored order is not a Limit, the new draft
        /// is listed first; otherwise the stored one is.
        /// </summary>
        private void AddOCOOrder(UINewOrderDraft draft, double price)
        {
            draft.Comments = "OCO";

            if (_OCO)
            {
                if (Hub.Orders.ConfirmOrders("OCO", draft, _OCOOrder))
                {
                    Hub.Orders.SendOCOOrders(false, _OCOOrder.Type != OrderType.Limit ? new[] { draft, _OCOOrder } : new[] { _OCOOrder, draft });
                }

                // The pending leg is dropped whether or not the pair was confirmed.
                ClearOCO();
            }
            else
            {
                _OCO = true;
                _OCOOrder = draft;
                _OCOIndex = DOMList.GetPriceIndex(price);
                DOMList.InvalidateCell(_OCOIndex);
            }
        }

        /// <summary>
        /// The cell is repainted before the draft is released, so the pending marker disappears. It
        /// does nothing when no OCO is pending.
        /// </summary>
        private void ClearOCO()
        {
            if (_OCO)
            {
                _OCO = false;
                DOMList.InvalidateCell(_OCOIndex);
                _OCOOrder = null;
            }
        }

        /// <summary>
        /// The first draft becomes the main order and the second becomes its linked order. The
        /// pending state is cleared after the send attempt either way.
        /// </summary>
        private void AddOSOOrder(UINewOrderDraft draft, double price)
        {
            draft.Comments = "OSO";

            if (_OSO)
            {
                ClearLinkedOrdersTimes(draft);

                if (Hub.Orders.ConfirmOrders("OSO", _OSOOrder, draft))
                {
                    Hub.Orders.SendLinkedOrders(_OSOOrder, Options.OSOGroupingMethod, draft.AsList());
                }

                ClearOSO();
            }
            else
            {
                _OSO = true;
                _OSOOrder = draft;
                _OSOIndex = DOMList.GetPriceIndex(price);
                DOMList.InvalidateCell(_OSOIndex);
            }
        }

        private void ClearOSO()
        {
            if (_OSO)
            {
                _OSO = false;
                DOMList.InvalidateCell(_OSOIndex);
                _OSOOrder = null;
            }
        }

        private void ModifyOrdersPrice(double price)
        {
            // The global ConfirmationModify flag is passed by ref, so the dialog can change it.
            var confirm = MessageDialog.Confirm(FindForm(), ref Global.GlobalConfig.Alerts.ConfirmationModify,
                Resources.Localize("Are you sure you want to modify {0} order(s) to {1}?", GetSelectedOrdersCount(),
                    Contract.PriceToString(price)), Resources.Localize("Warning!"), true);
            if (!confirm) return;

            foreach (var order in DOMList.Selection.SelectMany(orderCell => orderCell.Values))
            {
                // The change is computed per order, so every selected order moves to the same
                // target price. For example, an order at 100 with target 102 gets +2.
                var change = price - order.Price.GetValueOrDefault();
                this.ModifyPrice(order, change);
            }
        }

        /// <summary>
        /// Final-state orders are skipped. Both prices of a two-price order move by the same
        /// amount, and the bracket manager adjusts its delta ticks by that change before the draft
        /// is sent.
        /// </summary>
        private void ModifyPrice(global::BRIRETO.Api.Orders.IOrder order, double priceChange)
        {
            if (order.IsFinalState)
                return;

            var draft = new UIModifyOrderDraft(Client, order);
            draft.Price = draft.Price + priceChange;

            if (draft.GetPriceCount() >= 2)
            {
                draft.Price2 = draft.Price2 + priceChange;
            }

            _bracketOrdersManager.ModifyDeltaTicks(draft, priceChange);
            this.ModifyOrder(draft.ToApiUnsafe());
        }

        /// <summary>
        /// Works only with exactly one selected cell. The multiplier is the sum of allocation block
        /// lots, with a minimum of 1. For example, blocks of 3 and 2 lots give 5, and no blocks
        /// give 1.
        /// </summary>
        private void ModifyOrdersQty(DOMColumn col, int y)
        {
            if (DOMList.Selection.Count != 1) return;
            var cell = DOMList.Selection[0];
            var qty = 0;
            var multiplier = 0;
            foreach (global::BRIRETO.Api.Orders.IOrder order in cell.Values)
            {
                qty += order.Quantity;
                if(order.AllocationBlock != null) multiplier +=  Math.Max(0, order.AllocationBlock.TotalLots);
            }

            if (qty == 0) return;
            multiplier = Math.Max(1, multiplier);

            var qtyEditor = new DOMQty(qty, cell, multiplier, Hub.Instance.MaxOrderQty);
            qtyEditor.Finished += QuantityEditor_OnFinished;
            // The editor opens to the left for the BuyOrder column and to the right otherwise,
            // centred vertically on y, and is then kept on screen.
            var screenPos = new Point(col == DOMColumn.BuyOrder ? Left - 52 : Right + 2, y - qtyEditor.Height / 2);
            screenPos = DOMList.PointToScreen(screenPos);
            qtyEditor.SetDesktopLocation(screenPos.X, screenPos.Y);
            qtyEditor.Bounds = Tools.FitToScreen(qtyEditor.Bounds);
            qtyEditor.Run();
        }

        private int GetSelectedOrdersCount()
        {
            return DOMList.Selection.Sum(l => l.Count);
        }

        /// <summary>
        /// After one confirmation for the whole selection, every order in every selected cell is
        /// cancelled individually.
        /// </summary>
        private void CancelOrders()
        {
            if (!Confirm(FindForm(), GetSelectedOrdersCount()))
                return;

            foreach (OrderCell orderCell in DOMList.Selection)
            {
                foreach (global::BRIRETO.Api.Orders.IOrder order in orderCell.Values)
                {
                    this.CancelOrder(order);
                }
            }
        }

        /// <summary>
        /// Counts every order across the list's cells.
        /// </summary>
        private int GetOrderCount(PricedCellList list) => list.Values.Cast<OrderCell>().Sum(cell => cell.Count);

        /// <summary>
        /// Cancels every order in the list without confirmation. OfType skips values that are not
        /// OrderCell.
        /// </summary>
        private void CancelOrders(PricedCellList list)
        {
            list.Values.OfType<OrderCell>().SelectMany(cell => cell.Values).ForEach(CancelOrder);
        }

        /// <summary>
        /// Overwrites the comment with "DOM". Nothing is sent when SendOrder has no handler.
        /// </summary>
        private void SendCompleteOrder(UIOrderDraft draft)
        {
            draft.Comments = "DOM";
            SendOrder?.Invoke(draft);
        }

        private void ModifyOrder(ModifyOrderDraft draft)
        {
            Client.Orders.ModifyOrder(draft);
        }

        private void CancelOrder(global::BRIRETO.Api.Orders.IOrder order)
        {
            Client.Orders.CancelOrder(order.ID);
        }
    }
}
