/*
 * Asks for a new watch-list name and for which parts to copy from an existing list, returning the
 * choices through the static Execute. The constructor keeps the calling panel. On Load that panel
 * becomes the preselected copy source, and when the form is shown it supplies the suggested name.
 * Checking either copy box enables the source combo. OK is refused while the typed name already
 * exists.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public partial class AddWatchListDialog : DialogBase
    {
        #region Fields
        private readonly QuoteListPanel m_current;
        #endregion

        #region Constructor
        public AddWatchListDialog(QuoteListPanel callingPanel)
        {
            InitializeComponent();
            _StoreParameters = false;
            m_current = callingPanel;
            // Matches the combo to the checkboxes' initial states, because CheckedChanged fires
            // only on later changes.
            SetEnabled();
        }
        #endregion

        #region Methods
        private void SetEnabled()
        {
            cmbWatchlists.Enabled = chkCopyConfig.Checked || chkCopySymbols.Checked;
        }

        /// <summary>
        /// Handles CheckedChanged for both checkboxes.
        /// </summary>
        private void chkCopyConfig_CheckedChanged(object sender, System.EventArgs e)
        {
            SetEnabled();
        }

        /// <summary>
        /// Outputs are read after the dialog closes and are set even on Cancel, so callers must
        /// check the returned bool. source is the combo's selection even when neither copy box is
        /// checked.
        /// </summary>
        public static bool Execute(QuoteListPanel current, out string name, out WatchListCopyMode copymode, out QuoteListPanel source)
        {
            using (var dlg = new AddWatchListDialog(current))
            {
                var result = dlg.ShowDialog() == DialogResult.OK;
                name = dlg.txtName.Text;
                // The two flags are ORed: both boxes checked gives CopyConfig | CopySymbols, and
                // neither gives 0.
                copymode = (WatchListCopyMode)(
                    (dlg.chkCopyConfig.Checked ? (int)WatchListCopyMode.Config : 0) |
                    (dlg.chkCopySymbols.Checked ? (int)WatchListCopyMode.Symbols : 0));
                source = (QuoteListPanel)dlg.cmbWatchlists.SelectedItem;
                return result;
            }
        }

        public static IEnumerable<QuoteListPanel> GetQuoteListPanels()
        {
            return QuoteListPanels.GetQuoteListPanels();
        }

        private void AddWatchListDialog_Load(object sender, System.EventArgs e)
        {
            var panels = new List<QuoteListPanel>(GetQuoteListPanels());

            cmbWatchlists.Load(panels);

            cmbWatchlists.SelectedValue = m_current;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (QuoteListPanels.IsAlreadyExists(txtName.Text, null, true))
            {
                // The OK button's DialogResult would close the form; resetting it to None keeps
                // the dialog open so the name can be changed.
                DialogResult = DialogResult.None;
            }
        }

        private void AddWatchListDialog_Shown(object sender, System.EventArgs e)
        {
            if (m_current != null)
            {
                // The suggested name is selected so that typing replaces it.
                txtName.Text = m_current.GetNextName();
                txtName.SelectAll();
            }

            txtName.Focus();
        }
        #endregion Methods

        public class QuotePanelsCombo : BRIRETO.WinForms.ExtCombo.ExtCombo<QuoteListPanel>
        {
        }
    }
}
