/*
 * The administrator's "add fill" for a working order: quantity (the unfilled rest at first), price
 * (the order's price, else the last price) and a comment; OK sends the fill to the server.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Panels
{
    public static class FillDialog
    {
        public static void Execute(IOrder order)
        {
            if (order == null)
                return;
            var version = order.Versions.Current;
            var initialPrice = version.Price ?? order.Contract.CurrentPrice?.LastPrice ?? 0;
            using (var form = new DialogBase { Text = Resources.Localize("Add Fill") + " #" + order.ID, ClientSize = new Size(300, 150), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false })
            {
                var qty = new NumericUpDown { Location = new Point(100, 12), Width = 188, Minimum = 1, Maximum = Math.Max(1, version.Quantity), Value = Math.Max(1, version.Quantity - order.Fills.TotalQuantity) };
                var price = new TextBox { Location = new Point(100, 40), Width = 188, Text = initialPrice.ToString(CultureInfo.CurrentCulture) };
                var comments = new TextBox { Location = new Point(100, 68), Width = 188 };
                var ok = new Button { Text = Resources.Localize("OK"), Location = new Point(132, 110), DialogResult = DialogResult.OK };
                var cancel = new Button { Text = Resources.Localize("Cancel"), Location = new Point(213, 110), DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[]
                {
                    new Label { Text = Resources.Localize("Quantity"), Location = new Point(12, 15), AutoSize = true }, qty,
                    new Label { Text = Resources.Localize("Price"), Location = new Point(12, 43), AutoSize = true }, price,
                    new Label { Text = Resources.Localize("Comments"), Location = new Point(12, 71), AutoSize = true }, comments,
                    ok, cancel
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
                if (form.ShowDialog(DialogBase.LastActiveForm) == DialogResult.OK)
                    Global.Client.Orders.AddFill(order.ID, (int)qty.Value, double.Parse(price.Text, NumberStyles.Float, CultureInfo.CurrentCulture), comments.Text, DateTime.UtcNow);
            }
        }
    }
}
