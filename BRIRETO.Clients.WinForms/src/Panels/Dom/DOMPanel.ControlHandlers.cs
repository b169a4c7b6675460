/*
 * Handles the DOM panel's control and toolbar events. Header mouse presses drive the Scroll value,
 * and visibility toggles resize the panel through ShowOptions. Most handlers read or write the
 * shared Options object and then call ApplyOptions or ShowOptions. The breakeven fields are kept
 * in step by a fixed sequence: InitializeBreakevenValues turns the stored factor into points and
 * currency, CalculateBreakevenPrice derives _breakevenPrice from them, and IsBreakevenEnabled
 * compares that price with the last trade before actBreakeven_Click sends or modifies a closing
 * limit order. Disposal removes the panel's global event subscriptions.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PanelAccessibility;
using BRIRETO.Clients.WinForms.Classes.Strategy.Management;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Dialogs.TaskManager;
using BRIRETO.Filtering;
using BRIRETO.WinForms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.SPHeader;
using LanguageExt;

using Action = BRIRETO.WinForms.ActionList.Action;
using GUI = BRIRETO.Clients.WinForms.Classes.Global.Global;

#endregion

namespace BRIRETO.Clients.WinForms.Panels.Dom {
  /// <summary>
  /// DOMPanel
  /// </summary>
  public partial class DOMPanel : BasePanel {
    #region AutoWindowController event handlers

    /// <summary>
    /// awcNumpad_ControlDestroyed
    /// </summary>
    private void awcNumpad_ControlDestroyed(AutoWindowController sender, Control poppedControl) {
      // The number pad popup was closed by its controller, so the action is unchecked and the
      // reference dropped; the next actNumpad click then opens a new pad.
      actNumpad.Checked = false;
      _numberPad = null;
    }

    #endregion

    #region hdrTop event handlers

    /// <summary>
    /// hdrTop_DrawItem
    /// </summary>
    private void hdrTop_DrawItem(object sender, DrawItemEventArgs e) {
      var hdrTop = (Header)sender;
      // Sections without a Tag are not DOM columns, so this handler draws nothing for them.
      if (hdrTop.Sections[e.Index].Tag == null) return;

      Brush backBrush, textBrush;
      // Set only when the brushes are created here; the stock Brushes.* objects are shared and
      // must not be disposed.
      var ownBrushes = false;
      var font = hdrTop.Font;
      var column = (DOMColumn)hdrTop.Sections[e.Index].Tag;
      switch (column) {
        case DOMColumn.BuyOrder:
        case DOMColumn.Bid:
          backBrush = Brushes.DarkGreen;
          textBrush = Brushes.White;
          break;
        case DOMColumn.Ask:
        case DOMColumn.SellOrder:
          backBrush = Brushes.Maroon;
          textBrush = Brushes.White;
          break;
        case DOMColumn.Center:
          ownBrushes = true;
          backBrush = new SolidBrush(hdrTop.BackColor);
          textBrush = new SolidBrush(hdrTop.ForeColor);
          // The Center section uses its own font, which differs from the header font and is
          // therefore disposed at the end of this method.
          font = new Font("Marlett", 12, FontStyle.Bold);
          break;
        default:
          ownBrushes = true;
          backBrush = new SolidBrush(hdrTop.BackColor);
          textBrush = new SolidBrush(hdrTop.ForeColor);
          break;
      }

      var bounds = e.Bounds;
      var sectionText = hdrTop.Sections[e.Index].Text;

      e.Graphics.FillRectangle(backBrush, bounds);

      var sf = new StringFormat {
        Alignment = StringAlignment.Center,
        LineAlignment = StringAlignment.Center,
        Trimming = StringTrimming.EllipsisCharacter,
        FormatFlags = StringFormatFlags.NoWrap
      };

      // Shrinks the text area by one pixel on each side (width and height each lose 2) so the text
      // stays clear of the section edges.
      bounds.Inflate(new Size(-1, -1));

      e.Graphics.DrawString(sectionText, font, textBrush, bounds, sf);
      sf.Dispose();
      if (font != hdrTop.Font) font.Dispose();
      if (ownBrushes) {
        backBrush.Dispose();
        textBrush.Dispose();
      }
    }

    /// <summary>
    /// hdrTop_MouseDown
    /// </summary>
    private void hdrTop_MouseDown(object sender, MouseEventArgs e) {
      // Pressing over the center column of the top header sets Scroll to -1; the bottom header
      // sets +1 and each MouseUp resets it to 0.
      if (DOMList.GetColumn(e.X) == DOMColumn.Center) {
        Scroll = -1;
      }
    }

    /// <summary>
    /// hdrTop_MouseUp
    /// </summary>
    private void hdrTop_MouseUp(object sender, MouseEventArgs e) {
      Scroll = 0;
      ResizeHeaders();
    }

    /// <summary>
    /// hdrTop_SectionTracking
    /// </summary>
    private void hdrTop_SectionTracking(object sender, HeaderSectionWidthConformableEventArgs ea) {
      ResizeHeaders();
    }

    #endregion
    #region hdrBottom event handlers

    /// <summary>
    /// hdrBottom_MouseDown
    /// </summary>
    private void hdrBottom_MouseDown(object sender, MouseEventArgs e) {
      if (DOMList.GetColumn(e.X) == DOMColumn.Center) {
        Scroll = 1;
      }
    }

    /// <summary>
    /// hdrBottom_MouseUp
    /// </summary>
    private void hdrBottom_MouseUp(object sender, MouseEventArgs e) {
      _scroll = 0;
      ResizeHeaders();
    }

    #endregion

    #region AutoWindowController event handlers

    /// <summary>
    /// awcOptions_ControlDestroyed
    /// </summary>
    private void awcOptions_ControlDestroyed(AutoWindowController sender, Control poppedControl) {
      // Options edited in the popup are applied only when it was closed without Escape.
      if (!sender.Escaped) ApplyOptions();
    }

    #endregion

    #region Action event handlers

    private void actSwitch_Click(object sender, EventArgs e) {
      // A clone is edited so that cancelling the dialog leaves the current options untouched.
      var newDOM = this.Options.Clone() as DomOptions;

      if (BRIRETO.Clients.WinForms.Dialogs.DOMStartupDialog.Execute(newDOM))
        this.Options = newDOM;
    }

    private void DOMList_Resize(object sender, EventArgs e) {
      ResizeHeaders();
    }

    private void actSelectAccount_CaseClick(Action sender, object Case) {
      // A null case is ignored; a case that is not an IAccountOrBlock sets Account to null through
      // the "as" cast.
      if (Case != null)
        Account = Case as IAccountOrBlock;
    }

    private void actOnTop_Click(object sender, EventArgs e) {
      var form = ParentForm;
      form.TopMost = !form.TopMost;
    }

    private void actChart_Click(object sender, EventArgs e) {
      // A clone with StartupContract set to the current symbol is saved through DomOptions.Set
      // before the chart opens; the panel's own Options object keeps its values.
      var o = (DomOptions)Options.Clone();
      o.StartupContract = Contract.Symbol;
      DomOptions.Set(o, true);
      ChartStub.CreateChart(Contract);
    }

    private void actOptions_Click(object sender, EventArgs e) {
      TradeModeOptionsDialog.ShowOptions(Options, newOptions => SetOptions(newOptions, false));
    }

    internal BracketOption ChangeBracketType(BracketPriceType newBracketPriceType, BracketSide side) {
      return domOptionsControl.ChangeBracketType(newBracketPriceType, side);
    }

    private void actFlags_Click(object sender, EventArgs e) {
      Options.FlagsVisible = !Options.FlagsVisible;
      // Rows 1 to 4 of domOptionsControl are flags, stops, brackets and the Xxx brackets row, in
      // the order used by these handlers.
      ShowOptions(1, Options.FlagsVisible);
    }

    private void actStops_Click(object sender, EventArgs e) {
      Options.StopsVisible = !Options.StopsVisible;
      ShowOptions(2, Options.StopsVisible);
    }

    private void actBrackets_Click(object sender, EventArgs e) {
      Options.BracketsVisible = !Options.BracketsVisible;
      ShowOptions(3, Options.BracketsVisible);
    }

    /// <summary>
    /// Toggles one options row and changes the panel height by the row's height change, so the rest
    /// of the panel keeps its size. For example, if the preferred height becomes 24 pixels larger,
    /// MinimumSize grows by 24, the dock container is asked for 24 more pixels and the new minimum
    /// is propagated. Hiding a row gives a negative delta. Layout stays suspended until the finally
    /// block so that only one relayout occurs.
    /// </summary>
    private void ShowOptions(int row, bool visible) {
      tblMain.SuspendLayout();
      try {
        domOptionsControl.SetVisible(row, visible);
        if (domOptionsControl.Height != domOptionsControl.PreferredSize.Height) {
          var delta = domOptionsControl.PreferredSize.Height - domOptionsControl.Height;
          MinimumSize = new Size(MinimumSize.Width, MinimumSize.Height + delta);
          DockContainer.ResizeRequest(this, new Size(0, delta));
          DockContainer.PropagateMinSize(this);
        }
      } finally {
        tblMain.ResumeLayout(true);
      }
    }

    /// <summary>
    /// Changes only row visibility, with no resize or minimum-size bookkeeping.
    /// </summary>
    private void ShowOptionsInt(int row, bool visible) {
      domOptionsControl.SetVisible(row, visible);
    }

    #region numpad

    private void actNumpad_Click(object sender, EventArgs e) {
      // When the pad is already open, clicking again closes it instead.
      if (actNumpad.Checked) {
        awcNumpad.Close();
        _numberPad = null;
        return;
      }

      actNumpad.Checked = true;
      _numberPad = awcNumpad.Initiate() as NumberPad;

      _numberPad.Options = Options;
      if (_numberPad != null)
        _numberPad.NumberSelected += NumpadNumberSelected;
    }

    private void NumpadNumberSelected(int number) {
      // -1 from the pad stands for the default quantity.
      if (number == -1) {
        number = DefaultQty;
      }
      // A number goes to the scale quantity only when that editor had focus last and scale in or
      // scale out is enabled; otherwise it always sets the main quantity.
      if (_lastActiveNumpadDest == nudScaleQty) {
        if (Options.ScaleIn || Options.ScaleOut) {
          SetScaleQty(number);
          nudScaleQty.Focus();
          return;
        }
      }
      SetQty(number);
      nudQty.Focus();
    }

    /// <summary>
    /// Records which numeric editor was entered last so that NumpadNumberSelected knows where to
    /// route the pad's value.
    /// </summary>
    private void NumericEditorEnter(object sender, EventArgs e) {
      var ud = (NumericUpDown)sender;
      _lastActiveNumpadDest = ud;
    }

    #endregion

    private void actOCO_Click(object sender, EventArgs e) {
      // OCO and OSO exclude each other: turning one on unchecks the other. ClearOCO runs whether
      // OCO is turned on or off.
      actOCO.Checked = !actOCO.Checked;
      if (actOCO.Checked)
        actOSO.Checked = false;
      ClearOCO();
    }

    private void actShowXxxBrackets_Click(object sender, EventArgs e) {
      Options.XxxShow = !Options.XxxShow;
      ShowOptions(4, Options.XxxShow);
    }

    /// <summary>
    /// An alert already at this price is edited on left click and removed otherwise. With no alert
    /// there, a new one is created through the dialog and added only when the dialog returns one.
    /// </summary>
    private void AlertClick(double price, bool leftClick) {
      if (Contract == null) return;
      var priceAlert = GlobalPriceAlerts.Find(Contract, price, 0);
      if (priceAlert != null) {
        if (leftClick)
          PriceAlertEdit.EditAlert(priceAlert);
        else
          GlobalPriceAlerts.Remove(priceAlert);
        return;
      }
      priceAlert = PriceAlertEdit.CreateAlert(Contract, price);
      if (priceAlert != null)
        GlobalPriceAlerts.Add(priceAlert);
    }

    private bool DOMList_OnCellHasAlert(double price) {
      // Cells show an alert marker only while connected.
      return IsConnected && GlobalPriceAlerts.Find(Contract, price, 0) != null;
    }

    private void nudQty_ValueChanged(object sender, EventArgs e) {
      Options.CurrentQuantity = (int)nudQty.Value;
    }

    private void actScaleOut_Click(object sender, EventArgs e) {
      // Scale-out quantity is capped by the absolute position; for example, a position of -3 with
      // a scale quantity of 5 is rejected.
      if (nudScaleQty.Value > Math.Abs(CurPos)) {
        MessageDialog.AlertLocalized(FindForm(), "Scale quantity should not be more than the open position. Please correct it.");
        return;
      }
      Scale(true);
    }

    private void actScaleIn_Click(object sender, EventArgs e) {
      Scale(false);
    }

    private void nudScaleQty_ValueChanged(object sender, EventArgs e) {
      Options.CurrentScaleQuantity = (int)nudScaleQty.Value;
    }

    private void actHistogram_Click(object sender, EventArgs e) {
      // ShowHistogram is set to the negation of the action's current Checked state before the
      // options are reapplied.
      Options.ShowHistogram = !actHistogram.Checked;
      ApplyOptions();
    }

    private void actOSO_Click(object sender, EventArgs e) {
      actOSO.Checked = !actOSO.Checked;
      if (actOSO.Checked)
        actOCO.Checked = false;
      ClearOSO();
    }

    private void PnLToolStripMenuItem_Click(object sender, EventArgs e) {
      var tsmiSender = (ToolStripMenuItem)sender;

      // Only the item that is now checked changes the mode; its Tag text is parsed as a
      // PnLShowMode member name.
      if (tsmiSender.Checked) {
        Options.PnLShowMode = (PnLShowMode)Enum.Parse(typeof(PnLShowMode), tsmiSender.Tag.ToString());
        ApplyOptions();
      }
    }

    private void UpdatePnLShowModeContextMenu() {
      foreach (ToolStripMenuItem item in contextMenuStripPnL.Items) {
        // Checks exactly the item whose Tag names the current PnLShowMode and unchecks all others.
        item.Checked = Options.PnLShowMode == (PnLShowMode)Enum.Parse(typeof(PnLShowMode), item.Tag.ToString());
      }
    }

    #region Event: actBreakeven

    private bool IsBreakevenEnabled {
      get {
        // A long position needs the breakeven price at or below the last price, a short one at or
        // above it. For example, long with breakeven 100.5 is enabled at a last price of 101 and
        // disabled at 100. A flat position (CurPos 0) is never enabled.
        return IsConnected && Contract?.CurrentPrice != null && (CurPos > 0 && _breakevenPrice <= Contract.CurrentPrice.LastPrice || CurPos < 0 && _breakevenPrice >= Contract.CurrentPrice.LastPrice);
      }
    }

    private void actBreakeven_Click(object sender, EventArgs e) {
      // Called before the check, which reads CurPos and _breakevenPrice.
      UpdatePosition();
      if (!IsBreakevenEnabled) {
        return;
      }
      if (SendOrder == null) return;
      // The closing side is opposite the position: a short position buys.
      var isBuy = CurPos < 0;
      // Rounds to the nearest tick: with a tick of 0.25, 100.37 / 0.25 = 401.48, which rounds to
      // 401 and gives 100.25.
      var price = Math.Round(_breakevenPrice / Contract.TickSize) * Contract.TickSize;
      var ordersToCancel = GetOrdersToCancel();


      // The first working limit order on the closing side is modified rather than a new order
      // created. The list is sorted newest first, so the most recent one is chosen.
      Option<IOrder> existingOrder =
          ordersToCancel.Find(order => order.IsBuySide == isBuy && order.Type == OrderType.Limit);

      UIOrderDraft draft = existingOrder.Map(mo => (UIOrderDraft)new UIModifyOrderDraft(Client, mo)).IfNone(() => CreateDraft(CurPos < 0, Math.Abs(CurPos), OrderType.Limit, false)
        );
      // Quantity and price are overwritten for both a modify draft and a new one.
      draft.Quantity = Math.Abs(CurPos);
      draft.Price = price;
      if (ordersToCancel.Any()) {
        // The order being modified and its OCO partner are taken out of the cancel list.
        existingOrder.IfSome(order => {
          ordersToCancel.Remove(order);
          if (order.OCO != null) ordersToCancel.Remove(order.OCO);
        });
        var ordersToCancelNotify = new List<IOrder>();
        // For confirmation, a parent order with sub-orders is listed by its unfinished sub-orders
        // instead of by itself.
        ordersToCancel.ForEach(order => {
          if (!order.SubOrders.Any())
            ordersToCancelNotify.Add(order);
          else
            ordersToCancelNotify.AddRange(order.SubOrders.Where(subOrder => !subOrder.IsFinalState));
        });
        existingOrder.Map(mo => mo.SubOrders.Where(subOrder => !subOrder.IsFinalState))
          .IfSome(subOrders => ordersToCancelNotify.AddRange(subOrders));
        if (!PromptToConfirmOrderCancellation(ordersToCancelNotify, draft))
          return;
        // Only limit orders are cancelled; OCO partners of another type may be listed but stay
        // working.
        ordersToCancel.Where(order => order.Type == OrderType.Limit).ForEach(CancelOrder);
      }
      SendOrder(draft);
    }

    /// <summary>
    /// Returns true without prompting when there is nothing to list.
    /// </summary>
    private bool PromptToConfirmOrderCancellation(List<IOrder> ordersToCancelNotify, UIOrderDraft draft) {
      if (!ordersToCancelNotify.Any())
        return true;

      var message = new StringBuilder(Resources.Localize("This will cancel orders:"));
      // Sorted oldest first for the message, the reverse of GetOrdersToCancel's order.
      ordersToCancelNotify.Sort((order1, order2) => order1.Timestamp.CompareTo(order2.Timestamp));
      AppendOrdersDescription(message, ordersToCancelNotify);

      if (draft != null) {
        message.AppendLine().AppendLine()
            .AppendLine("The following order will replace the above orders:")
            .AppendLine(draft.ToString());
      }

      message.Append("\n").Append(Resources.Localize("Continue?"));
      return MessageDialog.Confirm(FindForm(), message.ToString(),
          Resources.Localize("Confirmation"), true);
    }

    /// <summary>
    /// Collects top-level, non-final limit orders on this contract for the selected account or
    /// allocation block, plus each one's OCO partner whatever its type.
    /// </summary>
    private IList<IOrder> GetOrdersToCancel() {
      var result = new List<IOrder>();
      foreach (var order in Client.Orders.Get()) {
        if (order.ParentOrder != null)
          continue;
        if (order.IsFinalState)
          continue;
        if (order.Type != OrderType.Limit)
          continue;

        // With no allocation block selected, orders match on account; with a block selected, they
        // match on that block.
        if (Equals(order.Account, Account.Account) && Account.AllocationBlock == null
      || order.AllocationBlock == Account.AllocationBlock && Account.AllocationBlock != null) {
          if (order.Contract.ID == Contract.ID) {
            result.Add(order);
            if (order.OCO != null)
              result.Add(order.OCO);
          }
        }
      }
      result.Sort((order1, order2) => order2.Timestamp.CompareTo(order1.Timestamp));
      return result;
    }

    private void AppendOrdersDescription(StringBuilder stringBuilder, IEnumerable<IOrder> orders) {
      foreach (var order in orders) {
        stringBuilder.Append("\n").Append(order);
      }
    }

    private void actBreakevenType_CaseClick(Action a, object Case) {
      var type = (BracketPriceType)Case;
      if (Options.BreakevenType == type)
        return;
      UserChangedType(type);
    }

    #region BreakevenHandling

    /// <summary>
    /// Points and currency differ by ContractSize, or by 1 when there is no contract: with size 50,
    /// 2 points are 100 in currency.
    /// </summary>
    private static double PointsToCurrency(IContract contract, double points) {
      return points * (contract?.ContractSize ?? 1);
    }
    private static double CurrencyToPoints(IContract contract, double currency) {
      return currency / (contract?.ContractSize ?? 1);
    }

    /// <summary>
    /// Derives the missing representation from Options.BreakevenFactor. For ExactPrice the factor
    /// is the price itself and both offsets are zero.
    /// </summary>
    private void InitializeBreakevenValues() {
      if (Options.BreakevenType == BracketPriceType.ExactPrice) {
        _breakevenPrice = Options.BreakevenFactor;
        _breakevenFactorPts = 0;
        _breakevenFactorCur = PointsToCurrency(Contract, _breakevenFactorPts);
      } else if (Options.BreakevenType == BracketPriceType.FactorInCurrency) {
        _breakevenFactorCur = Options.BreakevenFactor;
        _breakevenFactorPts = CurrencyToPoints(Contract, _breakevenFactorCur);
      } else if (Options.BreakevenType == BracketPriceType.FactorInPoints) {
        _breakevenFactorPts = Options.BreakevenFactor;
        _breakevenFactorCur = PointsToCurrency(Contract, _breakevenFactorPts);
      }
    }

    private void CalculateBreakevenPrice() {
      CalculateBreakevenPrice(_breakevenBase);
    }

    /// <summary>
    /// The point offset is added for a long position and subtracted otherwise: base 100 with 2
    /// points gives 102 long and 98 short. Currency factors were already converted to points.
    /// </summary>
    private void CalculateBreakevenPrice(double breakevenBase) {
      switch (Options.BreakevenType) {
        case BracketPriceType.FactorInPoints:
        case BracketPriceType.FactorInCurrency:
          _breakevenPrice = breakevenBase + _breakevenFactorPts * (CurPos > 0 ? 1 : -1);
          break;
        case BracketPriceType.ExactPrice:
          _breakevenPrice = Options.BreakevenFactor;
          break;
      }
    }

    private void edBreakeven_TextChanged(object sender, EventArgs e) {
      UserChangedPrice(edBreakeven.Price);
    }

    /// <summary>
    /// The typed value is stored as the factor in the current type's unit, then the price and the
    /// button's enabled state are recomputed.
    /// </summary>
    private void UserChangedPrice(double newPrice) {
      Options.BreakevenFactor = newPrice;
      InitializeBreakevenValues();
      CalculateBreakevenPrice();
      actBreakeven.Enabled = IsBreakevenEnabled;
    }

    /// <summary>
    /// Carries the current value over in the new unit so the breakeven price stays the same;
    /// switching to ExactPrice, for example, stores _breakevenPrice as the factor. The controls are
    /// refreshed with events suppressed.
    /// </summary>
    private void UserChangedType(BracketPriceType newType) {
      Options.BreakevenType = newType;
      switch (newType) {
        case BracketPriceType.ExactPrice:
          Options.BreakevenFactor = _breakevenPrice;
          break;
        case BracketPriceType.FactorInCurrency:
          Options.BreakevenFactor = _breakevenFactorCur;
          break;
        case BracketPriceType.FactorInPoints:
          Options.BreakevenFactor = _breakevenFactorPts;
          break;
      }
      InitializeBreakevenValues();
      CalculateBreakevenPrice();
      SetDataToBreakevenControls(true);
    }

    private void EnvironmentChangedPrice(double newPrice) {
      // Skips the update when the new price equals the base implied by the current price and
      // offset; otherwise re-bases and recomputes.
      if (newPrice == _breakevenPrice - _breakevenFactorPts * (CurPos > 0 ? 1 : -1)) return;
      _breakevenBase = newPrice;
      InitializeBreakevenValues();
      CalculateBreakevenPrice();
    }

    private void SetDataToBreakevenControls(bool suppressEvents) {
      lbBreakeven.Text = Resources.Localize(Options.BreakevenType == BracketPriceType.ExactPrice ? "Breakeven price:"
                                            : Options.BreakevenType == BracketPriceType.FactorInCurrency ? "Breakeven factor $:"
                                            : "Breakeven factor:");
      // Detached so that setting parameters here does not call back into UserChangedPrice and
      // overwrite the factor; it is reattached below.
      if (suppressEvents)
        edBreakeven.TextChanged -= edBreakeven_TextChanged;
      // Without a contract, currency uses 2 decimals with a 0.01 step, and other types use 4
      // decimals with a 0.0001 step.
      if (Contract == null) {
        if (Options.BreakevenType == BracketPriceType.FactorInCurrency) {
          edBreakeven.setParameters(2, 0, 0.01, Options.BreakevenFactor);
        } else {
          edBreakeven.setParameters(4, 0, 0.0001, Options.BreakevenFactor);
        }

      } else {
        if (Options.BreakevenType == BracketPriceType.FactorInCurrency) {
          // The currency step is the value of one tick, TickSize * ContractSize: 0.25 * 50 = 12.5.
          edBreakeven.setParameters(2, Contract.PriceMultiplier, Contract.TickSize * Contract.ContractSize, Options.BreakevenFactor);
        } else {
          edBreakeven.setParameters(Contract, Options.BreakevenFactor);
        }
      }
      if (suppressEvents) 
        edBreakeven.TextChanged += edBreakeven_TextChanged;
      actBreakevenType.SelectedCase = Options.BreakevenType;
    }
    #endregion

    #endregion

    private void actPosTask_Click(object sender, EventArgs e) {
      // Passes the negated position clamped to ±1000: a position of 1500 gives -1000, and -20
      // gives 20.
      TaskManager.ShowManager(Account.Account, Contract, Math.Max(-1000, Math.Min(1000, -CurPos)));
    }

    private void actLinkToQuotes_Click(object sender, EventArgs e) {
      LinkToQuotes = !LinkToQuotes;
      actLinkToQuotes.Checked = LinkToQuotes;
    }

    private void actBuyBid_Click(object sender, EventArgs e) {
      // Buys at the current bid, and actSellAsk_Click sells at the ask, both through
      // SendStopLimitOrder with true as the last argument.
      SendStopLimitOrder(true, Contract.CurrentPrice.BidPrice, true);
    }

    private void actSellAsk_Click(object sender, EventArgs e) {
      SendStopLimitOrder(false, Contract.CurrentPrice.AskPrice, true);
    }

    #endregion Action event handlers

    #region DOMList event handlers

    private void DOMList_DragDrop(object sender, DragEventArgs e) {
      var contract = GetDragged(e.Data);
      if (contract != null) {
        ChangeContractTo(contract);
      }
    }

    private void DOMList_DragOver(object sender, DragEventArgs e) {
      var contract = GetDragged(e.Data);
      e.Effect = DragDropEffects.None;
      // A copy drop is allowed only when the contract's asset-class policy permits a DOM.
      if (contract != null && AssetClassConditions.GetPolicy(contract).DOM) {
        e.Effect = DragDropEffects.Copy;
      }
    }

    private IContract GetDragged(IDataObject data) {
      // Drag data is expected as a list of contracts; only the first one is used, and an empty or
      // missing list gives null.
      var l = data.GetData(typeof(List<IContract>)) as List<IContract>;
      return (l != null) && (l.Count > 0) ? l[0] : null;
    }

    #endregion DOMList event handlers

    #region Form event handlers

    /// <summary>
    /// Returns false while the keys of any action shortcut are held down.
    /// </summary>
    public bool NoActiveShortcuts {
      get {
        foreach (var a in actionList.Actions) {
          if (a.Shortcut != 0) {
            // A shortcut counts as held when each modifier it requires is down and its key, with
            // modifiers masked off, is pressed; extra modifiers do not matter.
            var hasControl = (a.Shortcut & Keys.Control) != 0;
            var hasShift = (a.Shortcut & Keys.Shift) != 0;
            var hasAlt = (a.Shortcut & Keys.Alt) != 0;
            var isControl = (Control.ModifierKeys & Keys.Control) != 0;
            var isShift = (Control.ModifierKeys & Keys.Shift) != 0;
            var isAlt = (Control.ModifierKeys & Keys.Alt) != 0;
            if ((!hasControl || isControl) && (!hasShift || isShift) && (!hasAlt || isAlt) &&
                Tools.IsKeyPressed(a.Shortcut & ~Keys.Control & ~Keys.Shift & ~Keys.Alt))
              return false;
          }
        }
        return true;
      }
    }
    #endregion
    #region Overrides

    protected override void Dispose(bool disposing) {
      if (disposing) {
        // Handlers on application-wide and global objects are removed so that those objects no
        // longer hold or call the disposed panel.
        Application.Idle -= Application_Idle;
        GUI.GlobalConfig.QuoteCustomPriceFormat.Changed -= QuoteCustomPriceFormat_Changed;
        _strategyHost.Update -= StrategyHost_Update;
        _strategyHost.Dispose();

        if (components != null) components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion Overrides
  }
}
