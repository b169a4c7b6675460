/*
 * Lets the user edit order-action confirmation flags and order-event popup settings held in the
 * shared global configuration. Execute shows a modal instance. OnLoad copies the current config
 * values into the check boxes. OnClosing writes them back only when the dialog closes with an OK
 * result, so cancelling or closing the window leaves the config untouched. Each notification box
 * maps to a presentation level per event type: checked means PopupMessage and unchecked means
 * NoPresentation.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using Global = BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class ConfirmAndNotifyDialog : DialogBase
    {
        #region Controls

        private IContainer components;
        private TabControl tabControl;
        private TabPage tpConfirmation;
        private TabPage tpNotification;
        private Button btnCancel;
        private Button btnOK;
        /// <summary>
        /// Boxes prefixed cbc sit on the confirmation tab and map to Alerts flags; boxes prefixed
        /// cbn sit on the notification tab and mostly map to presentation levels.
        /// </summary>
        private CheckBox cbcExitAtMarket;
        private CheckBox cbcCancelOrder;
        private CheckBox cbcModifyOrder;
        private CheckBox cbcNewOrder;
        private CheckBox cbnOrderRejected;
        private CheckBox cbnModifyOrCancelFailed;
        private CheckBox cbnNewFill;
        private CheckBox cbcClearTurboOrders;
        private CheckBox cbnVisibleOrdersOnly;
        private CheckBox cbcNewCompoundOrder;
        #endregion Controls

        #region Constructor

        public ConfirmAndNotifyDialog()
        {
            InitializeComponent();
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Returns true only when the dialog closes with OK; the using block disposes the form
        /// because ShowDialog does not dispose a modal form on close.
        /// </summary>
        public static bool Execute()
        {
            using (var dialog = new ConfirmAndNotifyDialog())
            {
                return dialog.ShowDialog()
                    == DialogResult.OK;
            }
        }

        #endregion Public Methods

        #region UI events

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // When hidden, the box still loads and saves its flag, so the stored value is written
            // back unchanged.
            cbcNewCompoundOrder.Visible = CustomCompoundOrderPanelAttribute.IsAccessible();

            // Values are read once at load; a change made elsewhere while the dialog is open is
            // overwritten if the user presses OK.
            cbcNewOrder.Checked = Global.Global.GlobalConfig.Alerts.ConfirmationOrder;
            cbcNewCompoundOrder.Checked = Global.Global.GlobalConfig.Alerts.ConfirmationCustomCompoundOrder;
            cbcModifyOrder.Checked = Global.Global.GlobalConfig.Alerts.ConfirmationModify;
            cbcCancelOrder.Checked = Global.Global.GlobalConfig.Alerts.CancelOrder;
            cbcExitAtMarket.Checked = Global.Global.GlobalConfig.Alerts.ExitAtMkt;
            cbcClearTurboOrders.Checked = Global.Global.GlobalConfig.Alerts.ConfirmationClearTurbo;
            cbnNewFill.Checked = Global.Global.GlobalConfig.AlertPresentations[EventType.FillReceived].Level == PresentationLevel.PopupMessage;
            // One box stands for two events and shows checked if either pops up: ModifyFailed
            // PopupMessage with CancelFailed NoPresentation gives checked.
            cbnModifyOrCancelFailed.Checked =
                Global.Global.GlobalConfig.AlertPresentations[EventType.ModifyFailed].Level == PresentationLevel.PopupMessage ||
                Global.Global.GlobalConfig.AlertPresentations[EventType.CancelFailed].Level == PresentationLevel.PopupMessage;
            cbnOrderRejected.Checked = Global.Global.GlobalConfig.AlertPresentations[EventType.OrderRejected].Level == PresentationLevel.PopupMessage;
            // A plain Alerts flag, not a presentation level.
            cbnVisibleOrdersOnly.Checked = Global.Global.GlobalConfig.Alerts.VisibleOrdersOnlyNotification;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Only btnOK sets an OK result, through its DialogResult property; Cancel, Escape or
            // the close box save nothing.
            if (this.DialogResult == DialogResult.OK)
            {
                Global.Global.GlobalConfig.Alerts.ConfirmationOrder = cbcNewOrder.Checked;
                Global.Global.GlobalConfig.Alerts.ConfirmationCustomCompoundOrder = cbcNewCompoundOrder.Checked;
                Global.Global.GlobalConfig.Alerts.ConfirmationModify = cbcModifyOrder.Checked;
                Global.Global.GlobalConfig.Alerts.CancelOrder = cbcCancelOrder.Checked;
                Global.Global.GlobalConfig.Alerts.ExitAtMkt = cbcExitAtMarket.Checked;
                Global.Global.GlobalConfig.Alerts.ConfirmationClearTurbo = cbcClearTurboOrders.Checked;
                // An unchecked box writes NoPresentation, so any other level the event had is
                // replaced on OK even if the user never touched the box.
                Global.Global.GlobalConfig.AlertPresentations[EventType.FillReceived].Level =
                    (cbnNewFill.Checked ? PresentationLevel.PopupMessage : PresentationLevel.NoPresentation);
                // The chained assignment gives both failure events the same level, so a mixed
                // state becomes uniform; in the example above both become PopupMessage.
                Global.Global.GlobalConfig.AlertPresentations[EventType.CancelFailed].Level =
                    Global.Global.GlobalConfig.AlertPresentations[EventType.ModifyFailed].Level =
                    (cbnModifyOrCancelFailed.Checked ? PresentationLevel.PopupMessage : PresentationLevel.NoPresentation);
                Global.Global.GlobalConfig.AlertPresentations[EventType.OrderRejected].Level = (cbnOrderRejected.Checked ? PresentationLevel.PopupMessage : PresentationLevel.NoPresentation);
                Global.Global.GlobalConfig.Alerts.VisibleOrdersOnlyNotification = cbnVisibleOrdersOnly.Checked;
            }
        }

        #endregion UI events

        #region UI code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit Dispose call, not from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfirmAndNotifyDialog));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpConfirmation = new System.Windows.Forms.TabPage();
            this.cbcExitAtMarket = new System.Windows.Forms.CheckBox();
            this.cbcClearTurboOrders = new System.Windows.Forms.CheckBox();
            this.cbcCancelOrder = new System.Windows.Forms.CheckBox();
            this.cbcModifyOrder = new System.Windows.Forms.CheckBox();
            this.cbcNewCompoundOrder = new System.Windows.Forms.CheckBox();
            this.cbcNewOrder = new System.Windows.Forms.CheckBox();
            this.tpNotification = new System.Windows.Forms.TabPage();
            this.cbnVisibleOrdersOnly = new System.Windows.Forms.CheckBox();
            this.cbnOrderRejected = new System.Windows.Forms.CheckBox();
            this.cbnModifyOrCancelFailed = new System.Windows.Forms.CheckBox();
            this.cbnNewFill = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tpConfirmation.SuspendLayout();
            this.tpNotification.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tpConfirmation);
            this.tabControl.Controls.Add(this.tpNotification);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            // 
            // tpConfirmation
            // 
            this.tpConfirmation.Controls.Add(this.cbcExitAtMarket);
            this.tpConfirmation.Controls.Add(this.cbcClearTurboOrders);
            this.tpConfirmation.Controls.Add(this.cbcCancelOrder);
            this.tpConfirmation.Controls.Add(this.cbcModifyOrder);
            this.tpConfirmation.Controls.Add(this.cbcNewCompoundOrder);
            this.tpConfirmation.Controls.Add(this.cbcNewOrder);
            resources.ApplyResources(this.tpConfirmation, "tpConfirmation");
            this.tpConfirmation.Name = "tpConfirmation";
            this.tpConfirmation.UseVisualStyleBackColor = true;
            // 
            // cbcExitAtMarket
            // 
            resources.ApplyResources(this.cbcExitAtMarket, "cbcExitAtMarket");
            this.cbcExitAtMarket.Name = "cbcExitAtMarket";
            this.cbcExitAtMarket.UseVisualStyleBackColor = true;
            // 
            // cbcClearTurboOrders
            // 
            resources.ApplyResources(this.cbcClearTurboOrders, "cbcClearTurboOrders");
            this.cbcClearTurboOrders.Name = "cbcClearTurboOrders";
            this.cbcClearTurboOrders.UseVisualStyleBackColor = true;
            // 
            // cbcCancelOrder
            // 
            resources.ApplyResources(this.cbcCancelOrder, "cbcCancelOrder");
            this.cbcCancelOrder.Name = "cbcCancelOrder";
            this.cbcCancelOrder.UseVisualStyleBackColor = true;
            // 
            // cbcModifyOrder
            // 
            resources.ApplyResources(this.cbcModifyOrder, "cbcModifyOrder");
            this.cbcModifyOrder.Name = "cbcModifyOrder";
            this.cbcModifyOrder.UseVisualStyleBackColor = true;
            // 
            // cbcNewCompoundOrder
            // 
            resources.ApplyResources(this.cbcNewCompoundOrder, "cbcNewCompoundOrder");
            this.cbcNewCompoundOrder.Name = "cbcNewCompoundOrder";
            this.cbcNewCompoundOrder.UseVisualStyleBackColor = true;
            // 
            // cbcNewOrder
            // 
            resources.ApplyResources(this.cbcNewOrder, "cbcNewOrder");
            this.cbcNewOrder.Name = "cbcNewOrder";
            this.cbcNewOrder.UseVisualStyleBackColor = true;
            // 
            // tpNotification
            // 
            this.tpNotification.Controls.Add(this.cbnVisibleOrdersOnly);
            this.tpNotification.Controls.Add(this.cbnOrderRejected);
            this.tpNotification.Controls.Add(this.cbnModifyOrCancelFailed);
            this.tpNotification.Controls.Add(this.cbnNewFill);
            resources.ApplyResources(this.tpNotification, "tpNotification");
            this.tpNotification.Name = "tpNotification";
            this.tpNotification.UseVisualStyleBackColor = true;
            // 
            // cbnVisibleOrdersOnly
            // 
            resources.ApplyResources(this.cbnVisibleOrdersOnly, "cbnVisibleOrdersOnly");
            this.cbnVisibleOrdersOnly.Name = "cbnVisibleOrdersOnly";
            this.cbnVisibleOrdersOnly.UseVisualStyleBackColor = true;
            // 
            // cbnOrderRejected
            // 
            resources.ApplyResources(this.cbnOrderRejected, "cbnOrderRejected");
            this.cbnOrderRejected.Name = "cbnOrderRejected";
            this.cbnOrderRejected.UseVisualStyleBackColor = true;
            // 
            // cbnModifyOrCancelFailed
            // 
            resources.ApplyResources(this.cbnModifyOrCancelFailed, "cbnModifyOrCancelFailed");
            this.cbnModifyOrCancelFailed.Name = "cbnModifyOrCancelFailed";
            this.cbnModifyOrCancelFailed.UseVisualStyleBackColor = true;
            // 
            // cbnNewFill
            // 
            resources.ApplyResources(this.cbnNewFill, "cbnNewFill");
            this.cbnNewFill.Name = "cbnNewFill";
            this.cbnNewFill.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // ConfirmAndNotifyDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.tabControl);
            this.Name = "ConfirmAndNotifyDialog";
            this.tabControl.ResumeLayout(false);
            this.tpConfirmation.ResumeLayout(false);
            this.tpConfirmation.PerformLayout();
            this.tpNotification.ResumeLayout(false);
            this.tpNotification.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion UI code
    }
}
