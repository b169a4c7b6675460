/*
 * Edits a clone of the order-book display options and passes a further clone to the caller's
 * callback when OK or Apply runs, then reports whether that happened. On load, the clone fills the
 * check boxes, radio buttons and nine number-pad boxes. The change handlers then write each
 * control back into the clone. Cancel just closes, which leaves the caller's options as they were.
 */
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Panels.Dom;
using System;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public partial class TradeModeOptionsDialog : BRIRETO.WinForms.Dialogs.DialogBase
    {
        public static bool ShowOptions(DomOptions options, SetOptionsMethod setOptions)
        {
            using (TradeModeOptionsDialog dialog = new TradeModeOptionsDialog { SetOptions = setOptions, Options = (DomOptions)options.Clone() })
            {
                dialog.ShowDialog();
                // True once OK or Apply has run, even if the user cancels afterwards.
                return dialog.changed;
            }
        }

        public delegate void SetOptionsMethod(DomOptions newoptions);
        private DomOptions Options;
        bool changed;
        private SetOptionsMethod SetOptions;

        public TradeModeOptionsDialog()
        {
            InitializeComponent();
        }

        private void DOMOptionsDialog_Load(object sender, EventArgs e)
        {
            cbOpenPL.Checked = Options.OpenPnL;
            cbCurrencyPL.Checked = Options.CurrencyPnL;
            cbCancelWOonExitAll.Checked = Options.CancelWOonExitAll;
            cbCancelWOonReverse.Checked = Options.CancelWOonReverse;
            rbPLSMCurrency.Checked = Options.PnLShowMode == PnLShowMode.Currency;
            rbPLSMPoints.Checked = Options.PnLShowMode == PnLShowMode.Points;
            rbPLSMTicks.Checked = Options.PnLShowMode == PnLShowMode.Ticks;
            rbPLSMHide.Checked = Options.PnLShowMode == PnLShowMode.Hide;
            RefreshNumPad();
        }

        private void RefreshNumPad()
        {
            // Looks up tbNumPad1 to tbNumPad9 by control name, so those names and an array of at
            // least nine entries are required.
            for (int i = 1; i <= 9; i++)
                ((TextBox)Controls.Find("tbNumPad" + i, true)[0]).Text = Options.NumPadNumbers[i - 1].ToString();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            for (int i = 1; i <= 9; i++)
            {
                TextBox tbox = (TextBox)Controls.Find("tbNumPad" + i, true)[0];
                string s = tbox.Text;
                int q = 1;
                // A failed parse leaves q at 0, and the next line turns 0 into 1. An empty box,
                // "0" or a number too large for int all become 1, while "25" stays 25.
                Int32.TryParse(s.Trim(), out q);
                if (q == 0) q = 1;
                Options.NumPadNumbers[i - 1] = q;
                // Writing the cleaned value back matters for Apply, where the dialog stays open.
                tbox.Text = q.ToString();
            }
            if (SetOptions != null)
                SetOptions((DomOptions)Options.Clone());
            changed = true;
        }

        private void cbOpenPL_CheckedChanged(object sender, EventArgs e)
        {
            Options.OpenPnL = cbOpenPL.Checked;
        }

        private void btnNumPadSetDefaults_Click(object sender, EventArgs e)
        {
            // Clones the global default array so editing the boxes cannot alter the defaults.
            Options.NumPadNumbers = (int[])(Global.GlobalConfig.DefaultDomOptions.NumPadNumbers.Clone());
            RefreshNumPad();
        }

        private void NumPadEdit_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Accepts only digits and backspace (char 8).
            if (!((e.KeyChar >= '0' && e.KeyChar <= '9') || e.KeyChar == (char)8)) e.Handled = true;
        }

        private void cbCancelWOonExitAll_CheckedChanged(object sender, EventArgs e)
        {
            Options.CancelWOonExitAll = cbCancelWOonExitAll.Checked;
        }

        private void cbCancelWOonReverse_CheckedChanged(object sender, EventArgs e)
        {
            Options.CancelWOonReverse = cbCancelWOonReverse.Checked;
        }

        private void rbPLSMCurrency_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            // All four radio buttons share this handler, and only the newly checked one acts. Its
            // Tag text must match a PnLShowMode name or Enum.Parse throws.
            if (rb.Checked)
                Options.PnLShowMode = (PnLShowMode)Enum.Parse(typeof(PnLShowMode), rb.Tag.ToString());
        }

        private void cbCurrencyPL_CheckedChanged(object sender, EventArgs e)
        {
            Options.CurrencyPnL = cbCurrencyPL.Checked;
        }
    }
}
