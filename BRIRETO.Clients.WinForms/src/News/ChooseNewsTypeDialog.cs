/*
 * Lets the user choose all news or one contract's news. Every radio or lookup change calls
 * ValidateState, which enables the lookup only in market mode and enables OK once all news is
 * checked or a contract is selected; Enter clicks OK under the same rule.
 */
using BRIRETO.Api.Contracts;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.News
{
	public class ChooseNewsTypeDialog : DialogBase
	{
		private IContainer components;

		private RadioButton rbAllNews;

		private RadioButton rbMarket;

		private Button btnOK;

		private Button btnCancel;

		private ContractLookup contractLookup;

		public ChooseNewsTypeDialog()
		{
			InitializeComponent();
			// Runs once after the controls exist, so the initial all-news state enables OK and
			// disables the lookup.
			ValidateState();
		}

		public IContract SelectedContract
		{
			get
			{
				// A disabled lookup means all news, so any contract it still holds is ignored.
				if (!contractLookup.Enabled)
				{
					return null;
				}
				return contractLookup.SelectedValue;
			}
		}

		private void marketsCombo_SelectedValueChanged(object sender, EventArgs e)
		{
			ValidateState();
		}

		private void rbMarket_CheckedChanged(object sender, EventArgs e)
		{
			ValidateState();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				if (rbAllNews.Checked || contractLookup.SelectedValue != null)
				{
					btnOK.PerformClick();
				}
			}
		}

		private void rbAllNews_CheckedChanged(object sender, EventArgs e)
		{
			ValidateState();
		}

		private void ValidateState()
		{
			contractLookup.Enabled = rbMarket.Checked;
			btnOK.Enabled = (rbAllNews.Checked || contractLookup.SelectedValue != null);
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
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ChooseNewsTypeDialog));
			rbAllNews = new RadioButton();
			rbMarket = new RadioButton();
			btnOK = new Button();
			btnCancel = new Button();
			contractLookup = new ContractLookup();
			SuspendLayout();
			resources.ApplyResources(rbAllNews, "rbAllNews");
			rbAllNews.Checked = true;
			rbAllNews.Name = "rbAllNews";
			rbAllNews.TabStop = true;
			rbAllNews.UseVisualStyleBackColor = true;
			rbAllNews.CheckedChanged += new EventHandler(rbAllNews_CheckedChanged);
			resources.ApplyResources(rbMarket, "rbMarket");
			rbMarket.Name = "rbMarket";
			rbMarket.UseVisualStyleBackColor = true;
			rbMarket.CheckedChanged += new EventHandler(rbMarket_CheckedChanged);
			btnOK.DialogResult = DialogResult.OK;
			resources.ApplyResources(btnOK, "btnOK");
			btnOK.Name = "btnOK";
			btnOK.UseVisualStyleBackColor = true;
			btnCancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(btnCancel, "btnCancel");
			btnCancel.Name = "btnCancel";
			btnCancel.UseVisualStyleBackColor = true;
			contractLookup.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(contractLookup, "contractLookup");
			contractLookup.Name = "contractLookup";
			contractLookup.SelectedValueChanged += new EventHandler(marketsCombo_SelectedValueChanged);
			CancelButton = btnCancel;
			resources.ApplyResources(this, "$this");
			Controls.Add(contractLookup);
			Controls.Add(btnCancel);
			Controls.Add(btnOK);
			Controls.Add(rbMarket);
			Controls.Add(rbAllNews);
			KeyPreview = true;
			Name = "ChooseNewsTypeDialog";
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
