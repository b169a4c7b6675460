/*
 * Lets the user pick the account for a post-allocation instruction: either an existing account
 * from the client's account list, or an external account built from a spec plus a firm ID or a
 * clearing house. Execute first tests the filter against the client's accounts and may refuse with
 * an alert. Otherwise it shows the dialog and, on OK, copies the choice into the instruction
 * through Fill. The constructor decides which radio buttons are available, and every radio change
 * reruns EnableDisable so only the inputs of the chosen mode can be edited. OnClosing checks an OK
 * before the dialog closes, so Fill can rely on complete input.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Values.Accounts;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
    public partial class AccountSelector : BRIRETO.WinForms.Dialogs.OkCancelDialogBase
    {
		private AccountSelector(PostAllocationPermission postAllocationPermission, Predicate<IAccount> accountFilter, bool torlafenOnly)
        {
            InitializeComponent();

            // External accounts are offered only under PostAllocationExternalOnly; torlafenOnly
            // below can still switch them off.
            this.rbExtAccount.Enabled = postAllocationPermission == PostAllocationPermission.PostAllocationExternalOnly;

            if (accountFilter != null)
            {
				this.accountCombo.SetFilter(new PredicateFilter<IAccount>(accountFilter));
                this.rbTorlafenAccount.Checked = true;
            }
            else
            {
                // A null filter means no account matched in Execute, so only the external mode is
                // left.
                this.rbExtAccount.Checked = true;
                this.rbTorlafenAccount.Enabled = false;
            }

            if (torlafenOnly)
                rbExtAccount.Enabled = false;

            EnableDisable();
        }

        private void EnableDisable()
        {
			this.accountCombo.Enabled = this.rbTorlafenAccount.Checked;

            // Firm and clearing-house choices apply only to an external account, and each input
            // also needs its own radio checked.
            this.rbFirm.Enabled = this.rbCh.Enabled = rbExtAccount.Checked;
			this.clearingHouseCombo.Enabled = this.rbCh.Checked && rbExtAccount.Checked;
            this.edFirmID.Enabled = this.rbFirm.Checked && rbExtAccount.Checked;
        }

        public static bool Execute(Instruction instr, PostAllocationPermission postAllocationPermission, Predicate<IAccount> accountFilter, bool torlafenOnly)
        {
			bool anyAccount = Classes.Global.Global.Client.Accounts.Get().Any(account =>
			{
				return accountFilter(account);
			});

			// With no matching account and permission PostAllocationExternalOnly, torlafenOnly
			// false skips this alert, and the dialog opens in external-only mode through the null
			// filter below.
			if (!anyAccount && (!(postAllocationPermission == PostAllocationPermission.PostAllocationExternalOnly) || torlafenOnly))
            {
                MessageDialog.AlertLocalized(OwnerStyle.MainForm, "Nothing to add");
                return false;
            }

            using (AccountSelector dlg = new AccountSelector(postAllocationPermission, anyAccount ? accountFilter : null, torlafenOnly))
            {
                bool result = dlg.ShowDialog() == DialogResult.OK;

                if (result)
                    dlg.Fill(instr);

                return result;
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);

            // Setting e.Cancel keeps the dialog open, with focus on the field to fix.
            if (DialogResult == DialogResult.OK)
            {
				if (this.rbTorlafenAccount.Checked && this.accountCombo.SelectedValue == null)
                {
                    MessageDialog.AlertLocalized(FindForm(), "Please select account");
					this.accountCombo.Focus();
                    e.Cancel = true;
                    return;
                }

                if (this.rbExtAccount.Checked) 
                    if (string.IsNullOrEmpty(edSpec.Text.Trim()) || (this.rbFirm.Checked ? string.IsNullOrEmpty(edFirmID.Text.Trim()) : this.clearingHouseCombo.SelectedValue == null))
                    {
                        MessageDialog.AlertLocalized(FindForm(), "Please fill out account");

                        edSpec.Focus();
                        e.Cancel = true;
                    }
            }
        }

        private void Fill(Instruction instr)
        {
            if (this.rbTorlafenAccount.Checked)
                instr.Account = this.accountCombo.SelectedValue;
            else
            {
                string spec = this.edSpec.Text.Trim();
                // Only one of clearing house and firm ID is set; the other is passed as null.
                instr.ExternalAccount = this.rbFirm.Checked ? new ExternalAccount(spec, null, edFirmID.Text.Trim()) : new ExternalAccount(spec, this.clearingHouseCombo.SelectedValue, null);
            }
        }

        private void rbTorlafenAccount_CheckedChanged(object sender, EventArgs e)
        {
            EnableDisable();
        }
    }
}
