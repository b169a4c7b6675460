/*
 * Shows a modal dialog for rolling a position into another contract of the same base contract, and
 * returns the picked contract, or null on cancel. Execute fills the labels, stores the position's
 * contract and proposes the next month before showing the dialog. OnLoad then loads every contract
 * of that base contract into the combo and proposes the next month again, unless the user picked
 * one while the load was running. The _userChoice flag, shared by SetNextMonth and the combo's
 * change handler, tells a user pick apart from a programmatic one.
 */
using BRIRETO.Api.Contracts;
using System;
using BRIRETO.Api;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Clients.WinForms.Controls.Selectors;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.WinForms.Dialogs;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class RollContractDialog : DialogBase
    {
        /// <summary>
        /// True once the combo selection has changed since the last SetNextMonth, so the async load
        /// in OnLoad keeps the user's pick instead of overriding it.
        /// </summary>
        private bool _userChoice;
        private IContract _contract;

        private IContainer components;
        private BrotherContractCombo contractCombo;
        private Label label1;
        private Button button1;
        private Button button2;
        private Label label2;
        private Label lblAccount;
        private Label lblContract;
        private Label label4;
        private Label lblExpiration;
        private Label label5;
        private Label lblVolume;
        private Label label6;
        private Button btConfig;

        public RollContractDialog()
            : base()
        {
            InitializeComponent();
            _StoreParameters = false;
        }

        private static ITalriTia Client => Classes.Global.Global.Client;

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Reads _contract, so it must be set before the form loads; Execute sets it before
            // calling ShowDialog.
            var criterion = new BRIRETO.Api.Contracts.Criteria.BaseContractIDCriterion(_contract.BaseContract.ID);
            await ContractLoad.LoadAllPagesAsync(Client, criterion);
            contractCombo.Refresh();
            if (!_userChoice)
            {
                SetNextMonth();
            }
        }

        protected void SetNextMonth()
        {
            var contract = APITools.GetNextMonthContract(_contract)
                .IfNone(() => _contract);
            contractCombo.SelectedValue = contract;
            // Setting SelectedValue can raise SelectedValueChanged, which sets _userChoice;
            // resetting it here keeps the proposal from counting as a user pick.
            _userChoice = false;
        }

        public static IContract Execute(IPositionWrapper position)
        {
            using (var dlg = new RollContractDialog())
            {
                dlg.lblAccount.Text = position.Account.DisplayName;
                dlg.lblContract.Text = position.Contract.Symbol;
                dlg.lblExpiration.Text = position.Contract.ExpirationDate.ToShortDateString();
                dlg.lblVolume.Text = position.Net.Volume.ToString();
                dlg.contractCombo.Contract = position.Contract;
                dlg._contract = position.Contract;
                dlg.SetNextMonth();

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The selection is read inside the using block, before the dialog is disposed.
                    return dlg.contractCombo.SelectedValue;
                }
            }
            return null;
        }

        private void contractCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            _userChoice = true;
        }

        private void btConfig_Click(object sender, EventArgs e)
        {
            RollSettings.Execute();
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RollContractDialog));
            contractCombo = new BrotherContractCombo();
            label1 = new Label();
            button1 = new Button();
            button2 = new Button();
            label2 = new Label();
            lblAccount = new Label();
            lblContract = new Label();
            label4 = new Label();
            lblExpiration = new Label();
            label5 = new Label();
            lblVolume = new Label();
            label6 = new Label();
            btConfig = new Button();
            SuspendLayout();
            // 
            // contractCombo
            // 
            contractCombo.Contract = null;
            contractCombo.DisabledBackColor = SystemColors.ButtonFace;
            contractCombo.DisabledForeColor = SystemColors.GrayText;
            contractCombo.DrawMode = DrawMode.OwnerDrawFixed;
            contractCombo.DropDownHeight = 150;
            contractCombo.FormattingEnabled = true;
            resources.ApplyResources(contractCombo, "contractCombo");
            contractCombo.Name = "contractCombo";
            contractCombo.SelectedValue = null;
            contractCombo.SelectedValueChanged += new EventHandler(contractCombo_SelectedValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // button1
            // 
            resources.ApplyResources(button1, "button1");
            button1.DialogResult = DialogResult.OK;
            button1.Name = "button1";
            button1.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            resources.ApplyResources(button2, "button2");
            button2.DialogResult = DialogResult.Cancel;
            button2.Name = "button2";
            button2.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // lblAccount
            // 
            resources.ApplyResources(lblAccount, "lblAccount");
            lblAccount.Name = "lblAccount";
            // 
            // lblContract
            // 
            resources.ApplyResources(lblContract, "lblContract");
            lblContract.Name = "lblContract";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // lblExpiration
            // 
            resources.ApplyResources(lblExpiration, "lblExpiration");
            lblExpiration.Name = "lblExpiration";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // lblVolume
            // 
            resources.ApplyResources(lblVolume, "lblVolume");
            lblVolume.Name = "lblVolume";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // btConfig
            // 
            resources.ApplyResources(btConfig, "btConfig");
            btConfig.Name = "btConfig";
            btConfig.UseVisualStyleBackColor = true;
            btConfig.Click += new EventHandler(btConfig_Click);
            // 
            // RollContractDialog
            // 
            AcceptButton = button1;
            CancelButton = button2;
            resources.ApplyResources(this, "$this");
            Controls.Add(btConfig);
            Controls.Add(lblVolume);
            Controls.Add(label6);
            Controls.Add(lblExpiration);
            Controls.Add(label5);
            Controls.Add(lblContract);
            Controls.Add(label4);
            Controls.Add(lblAccount);
            Controls.Add(label2);
            Controls.Add(button2);
            Controls.Add(button1);
            Controls.Add(label1);
            Controls.Add(contractCombo);
            Name = "RollContractDialog";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
