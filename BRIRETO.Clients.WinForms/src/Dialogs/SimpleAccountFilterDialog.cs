/*
 * Shows a modal checked list of all accounts, pre-checked from a filter, plus an
 * always-show-selected option. Execute writes the checked accounts and the option back into the
 * filter and the ref flag only on OK, and then returns true. Cancel leaves both untouched and
 * returns false.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Controls.Selectors;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.ExtCombo;
using System.ComponentModel;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class SimpleAccountFilterDialog : DialogBase
    {
        private IContainer components;
        private AccountCheckedListBox clbAccounts;
        private Panel panel1;
        private Button btnCancel;
        private Button btnOK;
        private Button btnToggleAll;
        private Button btnClearAll;
        private CheckBox chkAlways;

        public SimpleAccountFilterDialog()
           : base()
        {
            InitializeComponent();
        }

        public static bool Execute(InvAccountFilter AccountFilter, ref bool AlwaysShowSelected)
        {
            SimpleAccountFilterDialog dialog = new SimpleAccountFilterDialog();
            dialog.clbAccounts.Load(APITools.AllAccounts, false);
            // Checks the filter's current accounts among the full account list loaded just above.
            dialog.clbAccounts.CheckedValues = AccountFilter.Accounts;
            dialog.chkAlways.Checked = AlwaysShowSelected;

            if (dialog.ShowDialog() ==System.Windows.Forms.DialogResult.OK)
            {
                AccountFilter.Accounts = dialog.clbAccounts.CheckedValues;
                AlwaysShowSelected = dialog.chkAlways.Checked;
                return true;
            }

            return false;
        }

        private void btnToggleAll_Click(object sender, System.EventArgs e)
        {
            clbAccounts.ToggleAll();
        }

        private void btnClearAll_Click(object sender, System.EventArgs e)
        {
            clbAccounts.ClearAll();
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // OK is refused only when no account is checked and the always option is off; either
            // checked accounts or the option alone let the dialog close.
            if (clbAccounts.CheckedIndices.Count == 0 && !chkAlways.Checked)
            {
                MessageDialog.AlertLocalized(this,
                    "Filter could not be applied : no items checked.");
                // Clearing DialogResult after btnOK has set its OK value keeps the dialog open, so
                // the user can correct the selection.
                DialogResult = System.Windows.Forms.DialogResult.None;
            }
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SimpleAccountFilterDialog));
            clbAccounts = new AccountCheckedListBox();
            panel1 = new Panel();
            chkAlways = new CheckBox();
            btnClearAll = new Button();
            btnToggleAll = new Button();
            btnCancel = new Button();
            btnOK = new Button();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // clbAccounts
            // 
            clbAccounts.CheckOnClick = true;
            resources.ApplyResources(clbAccounts, "clbAccounts");
            clbAccounts.FormattingEnabled = true;
            clbAccounts.MultiColumn = true;
            clbAccounts.Name = "clbAccounts";
            // 
            // panel1
            // 
            panel1.Controls.Add(chkAlways);
            panel1.Controls.Add(btnClearAll);
            panel1.Controls.Add(btnToggleAll);
            panel1.Controls.Add(btnCancel);
            panel1.Controls.Add(btnOK);
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // chkAlways
            // 
            resources.ApplyResources(chkAlways, "chkAlways");
            chkAlways.Name = "chkAlways";
            chkAlways.UseVisualStyleBackColor = true;
            // 
            // btnClearAll
            // 
            resources.ApplyResources(btnClearAll, "btnClearAll");
            btnClearAll.Name = "btnClearAll";
            btnClearAll.UseVisualStyleBackColor = true;
            btnClearAll.Click += new System.EventHandler(btnClearAll_Click);
            // 
            // btnToggleAll
            // 
            resources.ApplyResources(btnToggleAll, "btnToggleAll");
            btnToggleAll.Name = "btnToggleAll";
            btnToggleAll.UseVisualStyleBackColor = true;
            btnToggleAll.Click += new System.EventHandler(btnToggleAll_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // SimpleAccountFilterDialog
            // 
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(clbAccounts);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.Sizable;
            MaximizeBox = true;
            Name = "SimpleAccountFilterDialog";
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
