/*
 * Edits a copy of a chart order in a modal dialog and writes the result back into the caller's
 * order only when the user confirms with OK. Execute builds the form. OnLoad gives the order
 * control a calculator built from the profile, the profile's colours and a clone of the order.
 * Each Changed event enables OK only while the entry is valid and refits the form's height.
 * Cancelling leaves the original order unchanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Charts.TradeMode {
    public class TracedOrderForm : DialogBase {
        readonly TracedOrder      _order;
        readonly ChartProfile     _profile;
        IContainer                components;
        OrderControl              orderControl;
        Button                    btnOK;
        Button                    btnCancel;

        public TracedOrderForm( ChartProfile profile, TracedOrder order ) {
            InitializeComponent();
            this._order = order;
            this._profile = profile;
        }

        protected override void OnLoad( EventArgs e ) {
            base.OnLoad(e);
            this.orderControl.Calculator = new ChartCalculator( this._profile );
            var foreColor = (Color)this._profile.Grid.LabelColor;
            var backColor = (Color)this._profile.BackColor;
            this.orderControl.SetColors( backColor, foreColor );
            this.orderControl.Set( this._order.Clone() );
        }

        /// <summary>
        /// Returns false for a null argument or for any dialog result other than OK. Otherwise it
        /// returns true after copying the edits back and starting the modification.
        /// </summary>
        public static bool Execute( ChartProfile profile, TracedOrder order ) {
            if ( profile == null || order == null ) {
                return false;
            }
            using ( var form = new TracedOrderForm( profile, order ) ) {
                if (form.ShowDialog() != DialogResult.OK) {
                    return false;                    
                }
                var o = form.orderControl.Get();
                o.CopyTo( order );
                // The modification is started only after CopyTo, so it runs on the edited values.
                order.InitiateModify( false );
                return true;
            }
        }

        void orderControl_Changed( object sender, EventArgs e ) {
            this.btnOK.Enabled = this.orderControl.Valid;
            // The width is kept, and the height becomes the order control's height plus the button
            // height plus 10 pixels.
            this.ClientSize = new Size(
                this.ClientSize.Width,
                this.orderControl.Height + this.btnOK.Height + 10);
        }

        void btnOK_Click(object sender, EventArgs e) {
            this.orderControl.Get();
        }

        protected override void Dispose( bool disposing ) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof (TracedOrderForm));
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.orderControl = new OrderControl();
            this.SuspendLayout();
            //
            // btnOK
            //
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            //
            // btnCancel
            //
            resources.ApplyResources( this.btnCancel, "btnCancel" );
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            //
            // orderControl
            //
            this.orderControl.BorderStyle = BorderStyle.Fixed3D;
            this.orderControl.Calculator = null;
            resources.ApplyResources( this.orderControl, "orderControl" );
            this.orderControl.Name = "orderControl";
            this.orderControl.Qty = 0;
            this.orderControl.Changed += new EventHandler(this.orderControl_Changed);
            //
            // TracedOrderForm
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.orderControl);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "TracedOrderForm";
            this.StoreParameters = false;
            this.ResumeLayout(false);
        }
    }
}
