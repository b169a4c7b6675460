/*
 * A small box that pops up when a symbol is typed on the chart: it starts with the typed text and
 * returns the contract picked in its lookup (Enter or a pick), or null (Escape or closing).
 */
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Charts.Dialogs
{
    internal class FloatingSymbolSelector : Form
    {
        private readonly ContractLookup _lookup = new ContractLookup { Dock = DockStyle.Fill };

        public static IContract GetContract(string text)
        {
            using (var form = new FloatingSymbolSelector(text))
                return form.ShowDialog(DialogBase.LastActiveForm) == DialogResult.OK ? form._lookup.SelectedValue : null;
        }

        private FloatingSymbolSelector(string text)
        {
            Text = BRIRETO.WinForms.Classes.Resources.Localize("Symbol");
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            KeyPreview = true;
            ClientSize = new Size(220, _lookup.Height);
            Controls.Add(_lookup);
            _lookup.Text = text;
            _lookup.SelectedValueChanged += (s, e) =>
            {
                if (_lookup.SelectedValue != null)
                    DialogResult = DialogResult.OK;
            };
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            _lookup.Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
                DialogResult = DialogResult.Cancel;
            else if (e.KeyCode == Keys.Enter && _lookup.SelectedValue != null)
                DialogResult = DialogResult.OK;
        }
    }
}
