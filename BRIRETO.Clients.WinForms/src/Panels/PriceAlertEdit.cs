/*
 * The dialog that sets a price alert: the level, whether the price must reach it from below
 * (at or above) or from above (at or below), and a note. A new alert starts at the given price,
 * or at the contract's last price when none is given, on the side away from the current price.
 */
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Panels
{
    public static class PriceAlertEdit
    {
        /// <summary>A new alert for the contract, or null when cancelled.</summary>
        public static PriceAlert CreateAlert(IContract contract, double price)
        {
            if (contract == null)
                return null;
            var current = contract.CurrentPrice?.LastPrice ?? 0;
            if (price == 0)
                price = current;
            var alert = new PriceAlert(contract, price, price >= current ? 1 : -1, string.Empty);
            return EditAlert(alert) ? alert : null;
        }

        /// <summary>Edits the alert in place; false when cancelled.</summary>
        public static bool EditAlert(PriceAlert alert)
        {
            using (var form = new DialogBase { Text = Resources.Localize("Price Alert"), ClientSize = new Size(300, 150), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false })
            {
                var side = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 36), Width = 90 };
                side.Items.AddRange(new object[] { ">=", "<=" });
                side.SelectedIndex = alert.Sign > 0 ? 0 : 1;
                var price = new TextBox { Location = new Point(110, 36), Width = 178, Text = alert.Price.ToString(CultureInfo.CurrentCulture) };
                var text = new TextBox { Location = new Point(12, 68), Width = 276, Text = alert.Text };
                var ok = new Button { Text = Resources.Localize("OK"), Location = new Point(132, 110), DialogResult = DialogResult.OK };
                var cancel = new Button { Text = Resources.Localize("Cancel"), Location = new Point(213, 110), DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[]
                {
                    new Label { Text = alert.Contract?.Symbol ?? alert.Symbol, Location = new Point(12, 12), AutoSize = true },
                    side, price, text, ok, cancel
                });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.FormClosing += (s, e) =>
                {
                    if (form.DialogResult == DialogResult.OK && !double.TryParse(price.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out _))
                    {
                        e.Cancel = true;
                        price.Focus();
                    }
                };
                if (form.ShowDialog(DialogBase.LastActiveForm) != DialogResult.OK)
                    return false;
                alert.Price = double.Parse(price.Text, NumberStyles.Float, CultureInfo.CurrentCulture);
                alert.Sign = side.SelectedIndex == 0 ? 1 : -1;
                alert.Text = text.Text;
                return true;
            }
        }
    }
}
