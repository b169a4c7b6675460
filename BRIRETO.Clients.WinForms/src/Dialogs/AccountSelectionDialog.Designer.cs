using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Accounts;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class AccountSelectionDialog : DialogBase
        {
            #region Constructors

            /// <summary>
            /// Standard class constructor
            /// </summary>
            public AccountSelectionDialog()
            {
                InitializeComponent();
            }

            #endregion

            #region Public Static Methods

            /// <summary>
            /// Shows the modal dialog and returns the result
            /// </summary>
            public static IAccount SelectAccount()
            {
                using (AccountSelectionDialog dlg = new AccountSelectionDialog())
                {
                    DialogResult result = dlg.ShowDialog();
                    return result == DialogResult.OK? dlg.accountCombo.SelectedValue: null;
                }
            }

            #endregion

            #region Элементы UI

            private System.ComponentModel.IContainer components = null;

            private void InitializeComponent()
            {
                System.ComponentModel.ComponentResourceManager resources =
                    new System.ComponentModel.ComponentResourceManager(typeof(AccountSelectionDialog));
                this.btnCancel = new System.Windows.Forms.Button();
                this.btnOK = new System.Windows.Forms.Button();
                this.label1 = new System.Windows.Forms.Label();
                this.accountCombo = new BRIRETO.Clients.WinForms.Controls.Selectors.AccountCombo();
                this.SuspendLayout();
                // 
                // btnCancel
                // 
                this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                resources.ApplyResources(this.btnCancel, "btnCancel");
                this.btnCancel.Name = "btnCancel";
                this.btnCancel.UseVisualStyleBackColor = true;
                // 
                // btnOK
                // 
                this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
                resources.ApplyResources(this.btnOK, "btnOK");
                this.btnOK.Name = "btnOK";
                this.btnOK.UseVisualStyleBackColor = true;
                // 
                // label1
                // 
                resources.ApplyResources(this.label1, "label1");
                this.label1.Name = "label1";
                // 
                // accountCombo
                // 
                this.accountCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
                this.accountCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
                this.accountCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
                this.accountCombo.DropDownHeight = 150;
                this.accountCombo.FormattingEnabled = true;
                resources.ApplyResources(this.accountCombo, "accountCombo");
                this.accountCombo.Name = "accountCombo";
                this.accountCombo.SelectedValue = null;
                this.accountCombo.SelectedValueChanged += new System.EventHandler(this.accountCombo_SelectedValueChanged);
                // 
                // AccountSelectionDialog
                // 
                resources.ApplyResources(this, "$this");
                this.Controls.Add(this.accountCombo);
                this.Controls.Add(this.btnCancel);
                this.Controls.Add(this.btnOK);
                this.Controls.Add(this.label1);
                this.Name = "AccountSelectionDialog";
                this.StoreParameters = false;
                this.ResumeLayout(false);
                this.PerformLayout();

            }

            private System.Windows.Forms.Button btnCancel;
            private System.Windows.Forms.Button btnOK;
            private System.Windows.Forms.Label label1;
            private BRIRETO.Clients.WinForms.Controls.Selectors.AccountCombo accountCombo;

            #endregion

            #region Private Methods

            private void accountCombo_SelectedValueChanged(object sender, System.EventArgs e)
            {
                this.btnOK.Enabled = this.accountCombo.SelectedValue != null;
            }

            /// <summary>
            /// Handles the Dispose event by cleaning up unmanaged resources
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            #endregion
        }
}
