using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    /// <summary>Asks for the contract and the account a DOM window starts with.</summary>
    public class DOMStartupDialog : DialogBase
    {
        private readonly ContractLookup _contract = new ContractLookup { Dock = DockStyle.Fill };
        private readonly ComboBox _account = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };

        /// <summary>Writes the chosen contract and account into the options; false when cancelled.</summary>
        public static bool Execute(DomOptions options)
        {
            using (var dialog = new DOMStartupDialog(options))
            {
                if (dialog.ShowDialog(LastActiveForm) != DialogResult.OK || dialog._contract.SelectedValue == null)
                    return false;
                var contract = dialog._contract.SelectedValue;
                options.StartupContract = contract.Symbol;
                options.StartupBaseContract = contract.BaseContract?.Symbol ?? string.Empty;
                if (dialog._account.SelectedItem is IAccountOrBlock account)
                    options.StartupAccount = account.Spec;
                return true;
            }
        }

        private DOMStartupDialog(DomOptions options)
        {
            Text = Resources.Localize("Depth of Market");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            ClientSize = new Size(320, 110);

            var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
            var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            AcceptButton = ok;
            CancelButton = cancel;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.Controls.Add(new Label { Text = Resources.Localize("Contract:"), AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            table.Controls.Add(_contract, 1, 0);
            table.Controls.Add(new Label { Text = Resources.Localize("Account:"), AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            table.Controls.Add(_account, 1, 1);
            table.Controls.Add(buttons, 0, 2);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);

            var accounts = Hub.Accounts.AvailableAccountsSeparated.ToList();
            _account.Items.AddRange(accounts.Cast<object>().ToArray());
            _account.SelectedItem = accounts.FirstOrDefault(a => a.Spec == options.StartupAccount) ?? accounts.FirstOrDefault();
            if (!string.IsNullOrEmpty(options.StartupContract))
                Hub.Lookup.ResolveExactContract(options.StartupContract, c => { if (!IsDisposed) _contract.SelectedValue = c; });
        }
    }
}
