using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    /// <summary>Sets the level, the side (at or above / at or below) and the message of a price alert.</summary>
    public class PriceAlertEdit : DialogBase
    {
        private readonly ComboBox _sign = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly PriceEditBox _price = new PriceEditBox { Dock = DockStyle.Fill, MaxValue = 1000000000D };
        private readonly TextBox _text = new TextBox { Dock = DockStyle.Fill };

        /// <summary>A new alert of the contract at the price (the last price when 0), or null when cancelled.</summary>
        public static PriceAlert CreateAlert(IContract contract, double price)
        {
            var last = contract.CurrentPrice?.LastPrice ?? 0;
            if (price == 0)
                price = last;
            var alert = new PriceAlert(contract, price, price >= last ? 1 : -1, string.Empty);
            return EditAlert(alert) ? alert : null;
        }

        /// <summary>Edits the alert in place; false when cancelled.</summary>
        public static bool EditAlert(PriceAlert alert)
        {
            if (alert == null)
                return false;
            using (var dialog = new PriceAlertEdit(alert))
            {
                if (dialog.ShowDialog(LastActiveForm) != DialogResult.OK)
                    return false;
                alert.Sign = dialog._sign.SelectedIndex == 0 ? 1 : -1;
                alert.Price = dialog._price.Price;
                alert.Text = dialog._text.Text;
                return true;
            }
        }

        private PriceAlertEdit(PriceAlert alert)
        {
            Text = Resources.Localize("Price Alert") + " - " + alert.Symbol;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            ClientSize = new Size(300, 130);

            _sign.Items.AddRange(new object[] { ">=", "<=" });
            _sign.SelectedIndex = alert.Sign > 0 ? 0 : 1;
            _price.MinValue = -1000000000D;
            if (alert.Contract != null)
                _price.setParameters(alert.Contract, alert.Price);
            else
                _price.Price = alert.Price;
            _text.Text = alert.Text;

            var ok = new Button { Text = Resources.Localize("OK"), DialogResult = DialogResult.OK };
            var cancel = new Button { Text = Resources.Localize("Cancel"), DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            AcceptButton = ok;
            CancelButton = cancel;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            table.Controls.Add(_sign, 0, 0);
            table.Controls.Add(_price, 1, 0);
            table.Controls.Add(new Label { Text = Resources.Localize("Message:"), AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            table.Controls.Add(_text, 1, 1);
            table.Controls.Add(buttons, 0, 3);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);
        }
    }
}
