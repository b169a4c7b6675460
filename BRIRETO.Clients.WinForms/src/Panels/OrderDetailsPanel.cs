/*
 * Shows the rows of the order held in Hub.Orders.SelectedOrder, each of which may carry a Command
 * or a Fill, and offers actions on the order, its commands and its fills. All instances share
 * _LastActivePanel: only the panel the user last entered loads the selected order, while every
 * shown instance refreshes its action states when the selection changes. Click handlers send
 * requests through Global.Client.Orders or Hub.Orders. actionList_Update decides which actions are
 * enabled from the admin flag, the order state and the selected row.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Panels.OrderTicket;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Views.Orders;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Panels
{
    /// <summary>
    /// An order details listview panel.
    /// </summary>
    [BusinessPanel("Order Details")]
    public class OrderDetailsPanel : qvOrderDetailsPanel
    {
        /// <summary>
        /// This field is static, so it is shared by all instances and marks the one panel that
        /// loads the selected order.
        /// </summary>
        private static OrderDetailsPanel _LastActivePanel;
        /// <summary>
        /// The panel type that Modify activates. RegisterOrderPanel replaces it for every instance.
        /// </summary>
        private static Type AbbreviatedOrderPanelT = typeof(OrderTicket.OrderEntry);

        private IContainer components;
        protected ActionGroup grpOrder;
        protected ActionGroup grpCommand;
        protected BRIRETO.WinForms.ActionList.Action actAccept;
        protected BRIRETO.WinForms.ActionList.Action actReject;
        protected BRIRETO.WinForms.ActionList.Action actCancel;
        protected BRIRETO.WinForms.ActionList.Action actModify;
        protected BRIRETO.WinForms.ActionList.Action actAcceptCmd;
        protected BRIRETO.WinForms.ActionList.Action actRejectCmd;
        protected ActionGroup grpFill;
        protected BRIRETO.WinForms.ActionList.Action actAddFill;
        protected BRIRETO.WinForms.ActionList.Action actCancelFill;
        protected BRIRETO.WinForms.ActionList.Action actComplete;

        private IGFAdminClient Client => Global.Client;

        /// <summary>
        /// The first panel created becomes active, and so does the first one created after the
        /// active panel is disposed. This lets a new panel show the selected order without first
        /// being entered.
        /// </summary>
        public OrderDetailsPanel()
        {
            InitializeComponent();
            //--- Ensure initial activation of the panel ---
            if (_LastActivePanel == null || _LastActivePanel.IsDisposed)
            {
                _LastActivePanel = this;
            }
        }

        protected override void OnShow()
        {
            base.OnShow();
            Classes.Hub.Orders.SelectedOrder.PropertyChanged += SelectedOrderPropertyChanged;
            if (_LastActivePanel == this)
            {
                ListView.List.Load(Classes.Hub.Orders.SelectedOrder.Value);
            }
        }

        protected override void OnHide()
        {
            Classes.Hub.Orders.SelectedOrder.PropertyChanged -= SelectedOrderPropertyChanged;
            base.OnHide();
        }

        /// <summary>
        /// Entering the panel makes it active but does not reload it. The next selection change
        /// does.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            _LastActivePanel = this;
        }

        private void SelectedOrderPropertyChanged(IOrder value)
        {
            if (_LastActivePanel == this)
            {
                ListView.List.Load(value);
                // When there is no order, the title falls back to the localized panel name.
                Text = value?.ToString() ?? Resources.Localize("Order Details");
            }
            // This runs on every instance, active or not, so action states follow the new order.
            actionList.ForceUpdate();
        }

        /// <summary>
        /// Accept and reject need an admin connection and a Processed or Submitted order. Complete
        /// needs admin and a non-final order that is not Processed. Modify and cancel need only a
        /// non-final order. Accepting or rejecting a command needs admin and a Submitted command on
        /// the selected row. Add fill needs admin and an order. Cancel fill needs admin and an
        /// active fill on the selected row.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e)
        {
            var apihuman = Client.Connection.Aggregate.IsAdmin;
            var order = Classes.Hub.Orders.SelectedOrder.Value;
            var cmd = ListView.SelectedObject;
            actAccept.Enabled = actReject.Enabled =
                    (apihuman && order != null &&
                    (order.CurrentState == OrderState.Processed ||
                    order.CurrentState == OrderState.Submitted));
            actComplete.Enabled = (apihuman && order != null && !order.IsFinalState && order.CurrentState != OrderState.Processed);
            actModify.Enabled = actCancel.Enabled = (order != null && !order.IsFinalState);
            var command = cmd?.Command;
            actAcceptCmd.Enabled = actRejectCmd.Enabled = (apihuman && command != null && command.State == CommandState.Submitted);
            actAddFill.Enabled = apihuman && order != null;
            actCancelFill.Enabled = apihuman && cmd?.Fill != null && cmd.Fill.IsActive;
        }

        private void actAccept_Click(object sender, EventArgs e)
        {
            var order = Classes.Hub.Orders.SelectedOrder.Value;
            if (order != null)
                Client.Orders.AcceptOrder(order.ID);
        }

        private void actAcceptCmd_Click(object sender, EventArgs e)
        {
            // This action is enabled only when the selected row holds a Submitted command, as set
            // in actionList_Update.
            if (ListView.SelectedObject.Command != null)
                Client.Orders.AcceptCommand(ListView.SelectedObject.Command.ID);
        }

        private void actAddFill_Click(object sender, EventArgs e)
        {
            FillDialog.Execute(Classes.Hub.Orders.SelectedOrder.Value);
        }

        private void actCancel_Click(object sender, EventArgs e)
        {
            Classes.Hub.Orders.CancelOrder(Classes.Hub.Orders.SelectedOrder.Value);
        }

        private void actCancelFill_Click(object sender, EventArgs e)
        {
            if (ListView.SelectedObject.Fill != null)
                Client.Orders.CancelFill(ListView.SelectedObject.Fill.ID);
        }

        private void actModify_Click(object sender, EventArgs e)
        {
            ActivateOrderPanel();
        }

        /// <summary>
        /// This changes the static panel type, so it affects Modify in every OrderDetailsPanel.
        /// </summary>
        public static void RegisterOrderPanel<TOrderPanel>()
            where TOrderPanel : OrderTicket.OrderEntry
        {
            AbbreviatedOrderPanelT = typeof(TOrderPanel);
        }

        /// <summary>
        /// The method is virtual, so a derived panel can change what Modify opens. This version
        /// activates the registered type through ViewManager and shows the selected order in it.
        /// </summary>
        protected virtual void ActivateOrderPanel()
        {
            ((ViewManager.Manager.Activate(AbbreviatedOrderPanelT) as OrderTicket.OrderEntry)).ShowOrder(Classes.Hub.Orders.SelectedOrder.Value);
        }

        private void actReject_Click(object sender, EventArgs e)
        {
            // A null result from the input box skips the rejection. Any other string, including an
            // empty one, is sent as comments.
            var comments = InputBox.ExecuteLocalized("Reject Order", "Please enter comments:");
            if (comments != null)
                Client.Orders.RejectOrder(Classes.Hub.Orders.SelectedOrder.Value.ID, comments);
        }

        private void actRejectCmd_Click(object sender, EventArgs e)
        {
            var comments = InputBox.ExecuteLocalized("Reject Command", "Please enter comments:");
            if (comments != null)
                Client.Orders.RejectCommand(ListView.SelectedObject.Command.ID, comments);
        }

        private void actComplete_Click(object sender, EventArgs e)
        {
            Client.Orders.CompleteOrder(Classes.Hub.Orders.SelectedOrder.Value.ID, string.Empty);
        }

        private void _ListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new row changes which command and fill actions apply, so the action states are
            // recomputed at once.
            actionList.ForceUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(OrderDetailsPanel));
            grpOrder = new ActionGroup();
            actAccept = new BRIRETO.WinForms.ActionList.Action();
            actReject = new BRIRETO.WinForms.ActionList.Action();
            actCancel = new BRIRETO.WinForms.ActionList.Action();
            actModify = new BRIRETO.WinForms.ActionList.Action();
            actComplete = new BRIRETO.WinForms.ActionList.Action();
            grpCommand = new ActionGroup();
            actAcceptCmd = new BRIRETO.WinForms.ActionList.Action();
            actRejectCmd = new BRIRETO.WinForms.ActionList.Action();
            grpFill = new ActionGroup();
            actAddFill = new BRIRETO.WinForms.ActionList.Action();
            actCancelFill = new BRIRETO.WinForms.ActionList.Action();
            ((ISupportInitialize)actionList).BeginInit();
            SuspendLayout();
            // 
            // _ListView
            // 
            ListView.SelectedIndexChanged += _ListView_SelectedIndexChanged;
            // 
            // actionList
            // 
            actionList.ActionGroups.Add(grpOrder);
            actionList.ActionGroups.Add(grpCommand);
            actionList.ActionGroups.Add(grpFill);
            actionList.Update += actionList_Update;
            // 
            // grpOrder
            // 
            grpOrder.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] { actAccept, actReject, actCancel, actModify, actComplete });
            grpOrder.Name = "grpOrder";
            resources.ApplyResources(grpOrder, "grpOrder");
            // 
            // actAccept
            // 
            actAccept.Name = "actAccept";
            resources.ApplyResources(actAccept, "actAccept");
            actAccept.Click += actAccept_Click;
            // 
            // actReject
            // 
            actReject.Name = "actReject";
            resources.ApplyResources(actReject, "actReject");
            actReject.Click += actReject_Click;
            // 
            // actCancel
            // 
            actCancel.Name = "actCancel";
            resources.ApplyResources(actCancel, "actCancel");
            actCancel.Click += actCancel_Click;
            // 
            // actModify
            // 
            actModify.Name = "actModify";
            resources.ApplyResources(actModify, "actModify");
            actModify.Click += actModify_Click;
            // 
            // actComplete
            // 
            actComplete.Name = "actComplete";
            resources.ApplyResources(actComplete, "actComplete");
            actComplete.Click += actComplete_Click;
            // 
            // grpCommand
            // 
            grpCommand.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] { actAcceptCmd, actRejectCmd });
            grpCommand.Name = "grpCommand";
            resources.ApplyResources(grpCommand, "grpCommand");
            // 
            // actAcceptCmd
            // 
            actAcceptCmd.Name = "actAcceptCmd";
            resources.ApplyResources(actAcceptCmd, "actAcceptCmd");
            actAcceptCmd.Click += actAcceptCmd_Click;
            // 
            // actRejectCmd
            // 
            actRejectCmd.Name = "actRejectCmd";
            resources.ApplyResources(actRejectCmd, "actRejectCmd");
            actRejectCmd.Click += actRejectCmd_Click;
            // 
            // grpFill
            // 
            grpFill.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] { actAddFill, actCancelFill });
            grpFill.Name = "grpFill";
            resources.ApplyResources(grpFill, "grpFill");
            // 
            // actAddFill
            // 
            actAddFill.Name = "actAddFill";
            resources.ApplyResources(actAddFill, "actAddFill");
            actAddFill.Click += actAddFill_Click;
            // 
            // actCancelFill
            // 
            actCancelFill.Name = "actCancelFill";
            resources.ApplyResources(actCancelFill, "actCancelFill");
            actCancelFill.Click += actCancelFill_Click;
            // 
            // OrderDetailsPanel
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "OrderDetailsPanel";
            ((ISupportInitialize)actionList).EndInit();
            ResumeLayout(false);
        }
    }
}
