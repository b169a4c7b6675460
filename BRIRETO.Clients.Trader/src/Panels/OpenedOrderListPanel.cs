/*
 * Shows working orders in a panel, filtering its order list with OpenOrderFilter and adding a live
 * market Price column. Left clicks on the Qty or Price cell open a floating editor. When the
 * editor finishes, the edited values go into a UIModifyOrderDraft that is sent through Hub.Orders.
 * OnShow wires the CancelOrder event to Hub.Orders and subscribes to price changes, and OnHide
 * undoes both, so single-order cancel and price refreshes depend on the panel being shown.
 * Cancelling several orders asks for confirmation first and skips items that are final or
 * read-only.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Clients.WinForms.Views.Orders;
using BRIRETO.Clients.WinForms.Views.Views;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList.Views;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.Trader.Panels
{
  /// <summary>
  /// Panel for displaying open orders.
  /// </summary>
  [BusinessPanel("Working Orders", MultipleMode = MultipleMode.Single, SuperCategory = "Working Orders")]
  public class OpenedOrderListPanel : OrderListPanel
  {
    /// <summary>
    /// Designer container, released in Dispose when disposing.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Groups actCancel and actCancelAll, whose Enabled state is recalculated in actionList_Update.
    /// </summary>
    private ActionGroup actOperations;
    private Action actCancel;
    private Action actCancelAll;

    #region Construction

    public OpenedOrderListPanel()
    {
      this.InitializeComponent();
      // Adds a column that reads the contract's current price rather than the order price;
      // TalriTia_OnPriceChanged keeps it fresh.
      this.ListView.ColumnView.AddView(new ExtView<AbstractOrderListItem>.Column<IPrice>("Price", o => o.Contract.CurrentPrice), new OrderPriceView());
    }

    #endregion Construction

    #region Properties

    public override string TabHeader
    {
      // The setter stores the raw value, so the getter returns the localized "Working Orders."
      // prefix followed by the base header.
      get { return Resources.Localize("Working Orders") + "." + base.TabHeader; }
      set { base.TabHeader = value; }
    }

    private ITalriTia Client
    {
      get { return Global.Client; }
    }

    #endregion Properties

    #region Events
    /// <summary>
    /// Raised for a single-order cancel; actionList_Update treats a null event as having no handler
    /// and disables both cancel actions.
    /// </summary>
    public event CancelOrderEvent CancelOrder;
    #endregion Events

    #region Methods

    protected override void OnShow()
    {
      base.OnShow();
      // Paired with OnHide, which detaches the same two handlers; calling OnShow twice without
      // OnHide would attach them twice.
      this.CancelOrder += Hub.Orders.CancelOrder;
      this.Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
    }

    private void TalriTia_OnPriceChanged(ITalriTia c, PriceChangedEventArgs e)
    {
      // Scans every row and marks those on the changed contract as changed so their Price cell
      // redraws; rows for other contracts are untouched.
      for (int i = 0; i < this.ListView.List.Count; i++)
        if (Equals(this.ListView.List[i].Contract, e.Contract))
          this.ListView.List.ChangedAt(i);
    }

    protected override void OnHide()
    {
      this.CancelOrder -= Hub.Orders.CancelOrder;
      this.Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
      base.OnHide();
    }

    protected override Filter<AbstractOrderListItem> GetOrderFilter()
    {
      // Returns a shared instance; see OpenOrderFilter below for which states count as open.
      return Singleton<OpenOrderFilter>.Instance;
    }

    protected override void OnClick(object sender, MouseEventArgs e)
    {
      base.OnClick(sender, e);
      var order = this.ListView.SelectedObject?.Order;

      // Only left clicks with a selected order open an editor; the clicked cell, not the
      // selection, decides which column is edited.
      if (order != null && (e.Button == MouseButtons.Left))
      {
        var item = this.ListView.GetItemAt(e.X, e.Y);
        var subItem = item?.GetSubItemAt(e.X, e.Y);
        if (subItem == null) return;
        var columnIndex = item.SubItems.IndexOf(subItem);
        if (columnIndex == -1) return;
        // The asset class policy supplies the upper quantity bound passed to the quantity editor.
        var policy = AssetClassConditions.GetPolicy(order.Contract);

        // Handle modifications of the Quantity

        if (this.ListView.Columns[columnIndex].Name == "Qty")
        {
          // The step depends on order size: 9,999 gives 1, 50,000 gives 10,000, and 250,000 gives
          // 100,000.
          int step = GetHugeQtyStepMultiplier(order);

          if (order.AllocationBlock != null)
          {
            // An order with an allocation block steps by its total lots, with a minimum of 1,
            // replacing the size-based step.
            step = Math.Max(1, order.AllocationBlock.TotalLots);
          }

          var qtyEdit = new DOMQty(order.Quantity, order, step, (int)policy.MaxSupportedQuantity);
          qtyEdit.Finished += this.QuantityEditor_OnFinished;
          this.AdjustEditor(qtyEdit, e.Location);
          qtyEdit.Run();
        }

        // Handle modifications of the Price

        if ((this.ListView.Columns[columnIndex].Name == "Price") && !order.IsMarketOrder)
        {
          // The editor shows a second price only when the drafts report more than one price for
          // this order type; missing prices default to 0.
          var editorOfPrices = new PriceEditor(order.Price.GetValueOrDefault(), order.Price2.GetValueOrDefault(),
              this.Client.Orders.Drafts.GetPriceCount(order.Type) > 1, order, order.Contract.TickSize, order.Contract);
          editorOfPrices.Finished += this.PriceEditorFinished;
          this.AdjustEditor(editorOfPrices, e.Location);
          editorOfPrices.Run();
        }
      }
    }

    private int GetHugeQtyStepMultiplier(IOrder order)
    {
      if (order.Quantity < 10000)
        return 1;
      if (order.Quantity >= 100000)
        return 100000;
      return 10000;
    }

    private void AdjustEditor(Form editorForm, Point location)
    {
      // Copies TopMost from the hosting form so the editor is not hidden behind a topmost window;
      // with no form, the editor keeps its default.
      var thisForm = this.FindForm();
      if (thisForm != null)
        editorForm.TopMost = thisForm.TopMost;
      var editorLocation = this.PointToScreen(location);
      // Places the editor at the click point, vertically centred on it, before Tools.FitToScreen
      // adjusts the bounds.
      editorForm.SetDesktopLocation(editorLocation.X, editorLocation.Y - (editorForm.Height / 2));
      editorForm.Bounds = Tools.FitToScreen(editorForm.Bounds);
    }

    private void QuantityEditor_OnFinished(int? qty, int originalQty, object tag)
    {
      // Picks the order from the current selection, not from the tag.
      var order = this.ListView.SelectedObject?.Order;

      // A null result, -1, or an unchanged quantity all mean no change, so nothing is sent.
      if (order != null && qty != null && (qty != originalQty) && (qty != -1))
      {
        var modifyDraft = new UIModifyOrderDraft(Client, order);
        modifyDraft.Quantity = qty.Value;
        // The draft is sent first, then Hub.Orders.ModifyOrder is called with the original order.
        Hub.Orders.SendOrder(modifyDraft);
        Hub.Orders.ModifyOrder(order);
      }
    }

    private void PriceEditorFinished(double? price, double originalPrice, double? price2, double originalPrice2, object tag)
    {
      var order = this.ListView.SelectedObject?.Order;
      if (order == null)
      {
        return;
      }

      var orderDraft = new UIModifyOrderDraft(this.Client, order);
      // ModifyPrice writes the new price and adjusted tick offset into the draft through the
      // lambda, but only when the price changed.
      var orderWasModified = this.ModifyPrice(price, orderDraft.DeltaTicks, order.Contract.TickSize, originalPrice, (newPrice, newDelta) =>
      {
        orderDraft.Price = newPrice;
        orderDraft.DeltaTicks = newDelta;
      });

      // The second price is checked only for orders with more than one price; the |= means a
      // change to either price is enough to send.
      if (orderDraft.GetPriceCount() > 1)
      {
        orderWasModified |= this.ModifyPrice(price2, orderDraft.DeltaTicks2, order.Contract.TickSize, originalPrice2, (newPrice, newDelta) =>
        {
          orderDraft.Price2 = newPrice;
          orderDraft.DeltaTicks2 = newDelta;
        });
      }

      if (orderWasModified)
      {
        Hub.Orders.SendOrder(orderDraft);
        Hub.Orders.ModifyOrder(order);
      }
    }

    /// <summary>
    /// Returns false and leaves the draft untouched when the price is null or equal to the
    /// original.
    /// </summary>
    private bool ModifyPrice(double? price, int? deltaTicks, double tickSize, double originalPrice, PriceSetter priceSetter)
    {
      if (price == null || price == originalPrice)
      {
        return false;
      }

      // A tick offset is shifted by the price change in ticks: original 100.00, new 100.50 and
      // tick 0.25 give 2 ticks, so an offset of 3 becomes 5. A null offset stays null.
      if (deltaTicks != null)
      {
        var delta = price.Value - originalPrice;
        deltaTicks += (int)Math.Round(delta / tickSize);
      }

      priceSetter(price.Value, deltaTicks);
      return true;
    }

    /// <summary>
    /// Callback that ModifyPrice uses to write a price and its offset into a draft.
    /// </summary>
    private delegate void PriceSetter(double newPrice, int? newDelta);
    #endregion Methods

    #region Event Handlers

    private void actionList_Update(object sender, EventArgs e)
    {
      var isConnected = Client.Connection.Aggregate.IsConnected;
      // An order counts as active when it is selected and not in a final state.
      var isActive = this.ListView.SelectedObject != null && !this.ListView.SelectedObject.IsFinalState;
      // Cancel All needs a CancelOrder handler, a live aggregate connection and at least one row;
      // Cancel additionally needs an active selection.
      actCancelAll.Enabled = (this.CancelOrder != null) && isConnected && (this.ListView.List.Count > 0);
      actCancel.Enabled = (actCancelAll.Enabled) && isActive;
    }

    private void actCancel_Click(object sender, EventArgs e)
    {
      var selectedOrders = new List<AbstractOrderListItem>(this.ListView.SelectedObjects);
      // A single selected order goes through the CancelOrder event without confirmation; any other
      // count asks first and then cancels directly through the client.
      if (selectedOrders.Count == 1)
      {
        this.CancelOrder(selectedOrders[0].Order);
      }
      else
      {
        if (!MessageDialog.Confirm(this.FindForm(), Resources.Localize("Are you sure you want to cancel {0} orders?",
          selectedOrders.Count.ToString()), Resources.Localize("Warning!"), true)) return;

        foreach (AbstractOrderListItem item in selectedOrders)
        {
          // Final-state and read-only items are skipped, so the confirmed count can exceed the
          // number actually cancelled.
          if (!item.IsFinalState && !item.ReadOnly)
          {
            this.Client.Orders.CancelOrder(item.Order.ID);
          }
        }
      }
    }

    private void actCancelAll_Click(object sender, EventArgs e)
    {
      // The confirmation counts every row, including rows skipped below.
      if (!MessageDialog.Confirm(this.FindForm(), Resources.Localize("Are you sure you want to cancel {0} orders?",
          this.ListView.List.Count.ToString()), Resources.Localize("Warning!"), true)) return;

      foreach (AbstractOrderListItem item in this.ListView.List)
      {
        if (!item.IsFinalState && !item.ReadOnly)
        {
          this.Client.Orders.CancelOrder(item.Order.ID);
        }
      }
    }

    #endregion Event Handlers

    #region Component Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null)) this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OpenedOrderListPanel));
      this.actOperations = new BRIRETO.WinForms.ActionList.ActionGroup();
      this.actCancel = new BRIRETO.WinForms.ActionList.Action();
      this.actCancelAll = new BRIRETO.WinForms.ActionList.Action();
      ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
      this.SuspendLayout();
      // 
      // ListView
      // 
      resources.ApplyResources(this.ListView, "ListView");
      // 
      // actionList
      // 
      this.actionList.ActionGroups.Add(this.actOperations);
      this.actionList.Update += new System.EventHandler(this.actionList_Update);
      // 
      // imageList
      // 
      this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
      this.imageList.Images.SetKeyName(0, "FIND.BMP");
      // 
      // actOperations
      // 
      this.actOperations.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actCancel,
            this.actCancelAll});
      this.actOperations.Name = "actOperations";
      resources.ApplyResources(this.actOperations, "actOperations");
      // 
      // actCancel
      // 
      this.actCancel.Name = "actCancel";
      resources.ApplyResources(this.actCancel, "actCancel");
      this.actCancel.Click += new System.EventHandler(this.actCancel_Click);
      // 
      // actCancelAll
      // 
      this.actCancelAll.Name = "actCancelAll";
      resources.ApplyResources(this.actCancelAll, "actCancelAll");
      this.actCancelAll.Click += new System.EventHandler(this.actCancelAll_Click);
      // 
      // OpenedOrderListPanel
      // 
      resources.ApplyResources(this, "$this");
      this.MinimumSize = new System.Drawing.Size(200, 70);
      this.Name = "OpenedOrderListPanel";
      ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion Component Designer generated code
  }

  /// <summary>
  /// Decides which rows the panel lists as open; Negate supplies CompleteOrderFilter for the
  /// opposite view.
  /// </summary>
  internal class OpenOrderFilter : Filter<AbstractOrderListItem>
  {
    public override bool Test(AbstractOrderListItem item)
    {
      // A row passes when it is visible and not filled, and its state is below Filled, is a
      // working state, or is Queued.
      return item.IsVisible &&
             ((item.CurrentState < OrderState.Filled) ||
              item.CurrentState.IsWorking() ||
              (item.CurrentState == OrderState.Queued)) && !item.IsFilled;
    }

    public override string ToString()
    {
      return Resources.Localize("Open Orders");
    }

    public override Filter<AbstractOrderListItem> Negate() => new CompleteOrderFilter();
  }
}
