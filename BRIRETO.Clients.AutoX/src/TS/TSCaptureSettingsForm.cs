/*
 * Edits a deep clone of the capture manager's configuration and copies it back into the live
 * configuration only when OK is pressed, so Cancel discards every change. The constructor fills
 * the controls from the clone and records recent signal symbols from existing orders. The action
 * handlers then edit the account, symbol and extended mapping lists. The single symbol list view
 * is shared: it shows either the default mappings or the selected account's mappings, and every
 * swap calls Store before Load so pending edits are flushed into the list being left.
 * actionList_Update keeps buttons and mail fields enabled to match the connection, selection and
 * check boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Clients.AutoX.Maps.Account;
using BRIRETO.Clients.AutoX.Maps.Extended;
using BRIRETO.Clients.AutoX.Maps.Symbol;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.Hub;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Storage;
using BRIRETO.Api;
using BRIRETO.Api.Orders;
using BRIRETO.WinForms.Classes.Mail;

namespace BRIRETO.Clients.AutoX.TS {
    /// <summary>
    /// Signal capture settings dialog
    /// </summary>
    public partial class TSCaptureSettingsForm : DialogBase {
        /// <summary>
        /// Private clone of CaptureManager.Instance.Config; every list and field edited in this
        /// dialog lives here until btnOK_Click copies it over.
        /// </summary>
        private readonly TSConfig _config;

        /// <summary>
        /// Gets parent client reference
        /// </summary>
        private ITalriTia Client { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TSCaptureSettingsForm"/> class
        /// </summary>
        public TSCaptureSettingsForm(ITalriTia client) {
            InitializeComponent();

            Client = client;
            // Cloning must come before any control is filled, because the handlers below mutate
            // _config's lists in place.
            _config = Tools.Clone<TSConfig>(CaptureManager.Instance.Config);

            // The check box reflects whether capture is running now, not the saved Enabled flag.
            chkEnabled.Checked = CaptureManager.Instance.Activated;
            chkConfirmation.Checked = _config.Confirmation;
            tbFrom.Text = _config.FromField;

            chkUseOutgoingSMTP.Checked = _config.RedirectSettings.SendMail;
            tbHost.Text = _config.RedirectSettings.SmtpHost;
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside its designer range
            // (1..16000 here, 1..16000 for nudPort, 0..10000 for the timeouts, 1..1000 for ticks),
            // so stored values must stay inside these ranges.
            nudRedirectPort.Value = _config.RedirectSettings.SmtpPort;
            chkUseAuthentication.Checked = _config.RedirectSettings.UseAuth;
            tbUser.Text = _config.RedirectSettings.Un;
            tbPwd.Text = _config.RedirectSettings.Pwd;
            tbNotifications.Text = _config.NotificationEmails;
            chkRedirect.Checked = _config.RedirectMessages;
            chkAddComment.Checked = _config.AddRedirectComment;
            nudPort.Value = _config.ListenPort;

            {   // ensure default symbol maps are sorted so that when typed TS, the exact name is selected. eg: for CRM, root symbol CRM is matched instead of MCRM
                // The sorted copy replaces the contents of the existing list instead of assigning
                // a new one, so the list view is loaded with the same list instance the rest of
                // the dialog edits.
                var list = new List<SymbolMapping>();
                var configlist = new List<SymbolMapping>(_config.DefaultSymbolMappings);
                list.AddRange(configlist);
                list.Sort();
                _config.DefaultSymbolMappings.Clear();
                _config.DefaultSymbolMappings.AddRange(list);
                lvSymbols.List.Load(_config.DefaultSymbolMappings);
            }

            // At most one radio button ends up checked; if SendMode matches none of the three,
            // none is checked and btnOK_Click falls through to ConvertOnFilled.
            rbSendASIS.Checked = _config.SendMode == SendMode.AsIs;
            rbMarketOnFilled.Checked = _config.SendMode == SendMode.MarketOnFilled;
            chkSendMarketOnActive.Checked = _config.SendMarketOnActive;
            rbConvertOnFilled.Checked = _config.SendMode == SendMode.ConvertOnFilled;
            nudFilledTimeout.Value = _config.FilledTimeout;
            chkLimitIPE.Checked = _config.NoMarketCBL;
            nudTicksDisplaced.Value = _config.TicksDisplaced;
            nudDesynch.Value = _config.DesynchronizationTimeout;

            // Column 1 of the account list is edited with the account combo; the show and hide
            // editor handlers below rely on that index.
            lvAccounts.AssignEditor(1, accountOrBlockCombo);

            // Selecting tab 1 raises SelectedIndexChanged, which switches the symbol panel to the
            // default mappings.
            tabControl.SelectedIndex = _config.UseExtendedMap ? 1 : 0;
            lvExtended.List.Load(_config.ExtendedMap.List);

            GatherSignalHistory();
        }

        /// <summary>
        /// Scans existing orders for comments of the form "AutoX: &lt;symbol&gt;,...", e.g. "AutoX:
        /// ES(short),x" gives "ES(short)", and the 7-character "(short)" suffix is cut to leave
        /// "ES"; "(to cover)" is 10 characters. Orders without comments or a comma are skipped, and nothing is
        /// gathered while disconnected.
        /// </summary>
        private void GatherSignalHistory() {
            if(!Client.Connection.Aggregate.IsConnected) {
                return;
            }
            foreach(IOrder order in Client.Orders.Get()) {
                if(order.Comments != null && order.Comments.StartsWith("AutoX: ")) {
                    int ind = order.Comments.IndexOf(',');
                    if(ind > -1) {
                        string sTSSymbol = order.Comments.Substring("AutoX: ".Length, ind - "AutoX: ".Length);
                        if(sTSSymbol.EndsWith("(short)")) {
                            sTSSymbol = sTSSymbol.Substring(0, sTSSymbol.Length - 7);
                        }
                        else if(sTSSymbol.EndsWith("(to cover)")) {
                            sTSSymbol = sTSSymbol.Substring(0, sTSSymbol.Length - 10);
                        }
                        _config.AddSignalToHistory(sTSSymbol);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by the OK handler and the test message, so a test uses the values currently on
        /// screen rather than the saved ones.
        /// </summary>
        private void GatherRedirectSettings(MailSettings redirectSettings) {
            redirectSettings.Sender = tbFrom.Text;
            redirectSettings.SendMail = chkUseOutgoingSMTP.Checked;
            redirectSettings.SmtpHost = tbHost.Text;
            redirectSettings.SmtpPort = (int)nudRedirectPort.Value;
            redirectSettings.UseAuth = chkUseAuthentication.Checked;
            redirectSettings.Un = tbUser.Text;
            redirectSettings.Pwd = tbPwd.Text;
        }

        /// <summary>
        /// Runs before the dialog closes with DialogResult.OK. The list views must be stored before
        /// their lists are read, and the config must be complete before CopyProps pushes it to the
        /// live instance.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            _config.Enabled = chkEnabled.Checked;
            _config.Confirmation = chkConfirmation.Checked;
            _config.FromField = tbFrom.Text;
            GatherRedirectSettings(_config.RedirectSettings);
            _config.NotificationEmails = tbNotifications.Text;
            _config.RedirectMessages = chkRedirect.Checked;
            _config.AddRedirectComment = chkAddComment.Checked;

            _config.ListenPort = (int)nudPort.Value;

            if(rbSendASIS.Checked) {
                _config.SendMode = SendMode.AsIs;
            }
            else if(rbMarketOnFilled.Checked) {
                _config.SendMode = SendMode.MarketOnFilled;
            }
            else {
                _config.SendMode = SendMode.ConvertOnFilled;
            }
            _config.FilledTimeout = (int)nudFilledTimeout.Value;
            _config.DesynchronizationTimeout = (int)nudDesynch.Value;
            _config.NoMarketCBL = chkLimitIPE.Checked;
            _config.TicksDisplaced = (int)nudTicksDisplaced.Value;
            _config.SendMarketOnActive = chkSendMarketOnActive.Checked;

            // Flushes whichever symbol list is currently shown, default or per-account, back into
            // its source list.
            lvSymbols.List.Store();
            lvExtended.List.Store();

            // The account mappings are rebuilt wholesale from the list view, so removals in the
            // dialog take effect.
            _config.AccountMappings.Clear();
            foreach(AccountMapping am in lvAccounts.List) {
                _config.AccountMappings.Add(am);
            }

            // The running mail server receives the new redirect settings before capture is
            // restarted below.
            CaptureManager.Instance.SmtpServer.RedirectSettings = _config.RedirectSettings;

            // Entries flagged IsDefault are dropped before saving; for example, a list of three
            // with one IsDefault entry is saved with two.
            List<SymbolMapping> list = new List<SymbolMapping>(_config.DefaultSymbolMappings);
            _config.DefaultSymbolMappings.Clear();
            foreach(SymbolMapping sm in list) {
                if(!sm.IsDefault) {
                    _config.DefaultSymbolMappings.Add(sm);
                }
            }
            _config.UseExtendedMap = tabControl.SelectedIndex == 1;

            // all OK: copy calculated settings
            Serializer.CopyProps(_config, CaptureManager.Instance.Config);

            //ensure that smtp server is created if not already done so (otherwise redirects don't work).
            if(_config.Enabled) {
                // When capture stays enabled it is switched off first, so the assignment below
                // always passes through an off-to-on change.
                CaptureManager.Instance.Activated = false;
            }
            CaptureManager.Instance.Activated = _config.Enabled;
        }

        /// <summary>
        /// The new mapping is discarded if its TS symbol matches one already in the shown list; the
        /// existing entry is then selected and the user is alerted.
        /// </summary>
        private void actAddSymbol_Click(object sender, EventArgs e) {
            SymbolMapping sm = new SymbolMapping();
            if(SymbolMappingForm.Execute(sm, _config.DefaultSymbolMappings)) {
                foreach(SymbolMapping ssm in lvSymbols.List) {
                    if(ssm.TS == sm.TS) {
                        lvSymbols.SelectedIndices.Clear();
                        lvSymbols.SelectedObject = ssm;
                        MessageDialog.AlertLocalized(FindForm(), "Mapping for {0} exists already", sm.TS);
                        return;
                    }
                }
                lvSymbols.List.Add(sm);
            }
        }

        /// <summary>
        /// Edits the mapping in place; Changed refreshes its row. No list is passed to the form
        /// when editing.
        /// </summary>
        private void actEditSymbol_Click(object sender, EventArgs e) {
            SymbolMapping sm = lvSymbols.SelectedObject;
            if(sm != null) {
                if(SymbolMappingForm.Execute(sm, null)) {
                    lvSymbols.List.Changed(sm);
                }
            }
        }

        private void actRemoveSymbol_Click(object sender, EventArgs e) {
            // The selection is copied first because removing items changes SelectedObjects during
            // enumeration.
            foreach(SymbolMapping sm in new List<SymbolMapping>(lvSymbols.SelectedObjects)) {
                lvSymbols.List.Remove(sm);
            }
        }

        /// <summary>
        /// Raised by the action list because UpdateEnabled is set. Adding and editing need a
        /// terminal connection, while removing needs only a selection. The mail fields follow the
        /// outgoing-mail and authentication check boxes.
        /// </summary>
        private void actionList_Update(object sender, EventArgs e) {
            bool connectedToTerminal = Client.Connection.Aggregate.IsConnected;
            bool symsSelected = lvSymbols.SelectedIndices.Count > 0;
            actAddSymbol.Enabled = connectedToTerminal;
            actAddAccount.Enabled = connectedToTerminal;
            actRemoveAccount.Enabled = lvAccounts.SelectedIndices.Count > 0;
            actRemoveSymbol.Enabled = symsSelected;
            actEditSymbol.Enabled = connectedToTerminal && symsSelected;
            actAddExt.Enabled = connectedToTerminal;
            actEditExt.Enabled = connectedToTerminal && lvExtended.SelectedIndices.Count > 0;
            actRemoveExt.Enabled = lvExtended.SelectedIndices.Count > 0;

            tbUser.Enabled = tbPwd.Enabled = chkUseAuthentication.Checked && chkUseOutgoingSMTP.Checked;
            tbHost.Enabled = nudRedirectPort.Enabled = gbAuth.Enabled = chkUseOutgoingSMTP.Checked;
            actTestMessage.Enabled = !string.IsNullOrEmpty(tbNotifications.Text) && chkUseOutgoingSMTP.Checked;
            chkAddComment.Enabled = chkRedirect.Checked && chkUseOutgoingSMTP.Checked;
            chkRedirect.Enabled = tbNotifications.Enabled = btnSendTestMessage.Enabled = chkUseOutgoingSMTP.Checked;
            // The ticks field is usable only while chkLimitIPE is both checked and enabled.
            lbTicksDisplaced.Enabled = nudTicksDisplaced.Enabled = chkLimitIPE.Checked && chkLimitIPE.Enabled;
        }

        /// <summary>
        /// After removal the symbol panel returns to the default mappings, since the removed
        /// account's list may be the one shown.
        /// </summary>
        private void actRemoveAccount_Click(object sender, EventArgs e) {
            foreach(AccountMapping am in new List<AccountMapping>(lvAccounts.SelectedObjects)) {
                lvAccounts.List.Remove(am);
            }
            actDefaultSymbolMap.Execute();
        }

        private void actAddAccount_Click(object sender, EventArgs e) {
            if(ofdWorkspace.ShowDialog() == DialogResult.OK) {
                string workspace = ofdWorkspace.FileName;
                // Strips the extension, e.g. "C:\ws\Daily.tsw" becomes "C:\ws\Daily", which is the
                // key FindAccount compares.
                workspace = Path.GetDirectoryName(workspace) + "\\" + Path.GetFileNameWithoutExtension(workspace);
                AccountMapping am = FindAccount(workspace);
                if(am != null) {
                    lvAccounts.SelectedIndices.Clear();
                    lvAccounts.SelectedObjects.Add(am);
                    MessageDialog.AlertLocalized(FindForm(), "This workspace has been already assigned to account {0}", am.Account);
                }
                else {
                    // A new mapping is only created when an account is chosen. Selecting it loads
                    // its (empty) symbol list, and actAddSymbol then prompts for its first symbol.
                    IAccountOrBlock aob = AccountOrBlockSelectionDialog.SelectAccount();
                    if(aob != null) {
                        am = new AccountMapping(workspace, aob.Spec);
                        lvAccounts.List.Add(am);
                        lvAccounts.SelectedIndices.Clear();
                        lvAccounts.SelectedObject = am;
                        actAddSymbol.Execute();
                    }
                }
            }
        }

        private AccountMapping FindAccount(string sWorkspace) {
            // Ordinal, case-sensitive comparison; returns null when no mapping uses this
            // workspace.
            return lvAccounts.List.FirstOrDefault(am => am.Workspace == sWorkspace);
        }

        /// <summary>
        /// Preloads the combo with the row's current account when column 1 starts editing.
        /// </summary>
        private void lvAccounts_OnShowEditor(ListViewItem listItem, int subItemIndex, Control editor, ref bool showEditor, ref bool useTextFromSubItem) {
            if(subItemIndex == 1) {
                AccountMapping  am = listItem.Tag as AccountMapping;
                accountOrBlockCombo.SelectedValue = Accounts.FindAccount(am.Account);
            }
        }

        /// <summary>
        /// If the combo has no selection the row keeps its old account.
        /// </summary>
        private void lvAccounts_OnHideEditor(ListViewItem ListItem, int SubItemIndex, Control Editor) {
            if(accountOrBlockCombo.SelectedValue != null) {
                AccountMapping am = ListItem.Tag as AccountMapping;
                am.Account = accountOrBlockCombo.SelectedValue.Spec;
            }
        }

        private void lvSymbols_DoubleClick(object sender, EventArgs e) {
            actEditSymbol.Execute();
        }

        /// <summary>
        /// Store must run before Load, or edits made to the previously shown symbol list are lost.
        /// </summary>
        private void lvAccounts_OnSelectedObjectChanged(AccountMapping value) {
            lvSymbols.List.Store();
            lvSymbols.List.Load(value.SymbolMappings);
            gbSymbols.Text = "Symbols: " + value.WorkspaceName;
        }

        private void lvAccounts_SelectedIndexChanged(object sender, EventArgs e) {
            // An empty account selection shows the default symbol mappings.
            if(lvAccounts.SelectedIndices.Count == 0) {
                actDefaultSymbolMap.Execute();
            }
        }

        private void actDefaultSymbolMap_Click(object sender, EventArgs e) {
            lvSymbols.List.Store();
            lvSymbols.List.Load(_config.DefaultSymbolMappings);
            gbSymbols.Text = "Symbols: default";
        }

        /// <summary>
        /// A duplicate here means the same workspace, TS symbol and interval; the existing line is
        /// selected instead of adding the new one.
        /// </summary>
        private void actAddExt_Click(object sender, EventArgs e) {
            ExtendedMapLine em = new ExtendedMapLine();
            if(ExtendedMappingForm.Execute(em, _config.DefaultSymbolMappings, _config)) {
                foreach(ExtendedMapLine ssm in lvExtended.List) {
                    if(ssm.Workspace == em.Workspace && ssm.TSSymbol == em.TSSymbol && ssm.Interval == em.Interval) {
                        lvExtended.SelectedIndices.Clear();
                        lvExtended.SelectedObject = ssm;
                        MessageDialog.AlertLocalized(FindForm(), "This mapping exists already");
                        return;
                    }
                }
                lvExtended.List.Add(em);
            }
        }

        private void actRemoveExt_Click(object sender, EventArgs e) {
            // ToList snapshots the selection before the list is modified.
            foreach(ExtendedMapLine eml in lvExtended.SelectedObjects.ToList()) {
                lvExtended.List.Remove(eml);
            }
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e) {
            actDefaultSymbolMap.Execute();
        }

        private void actEditExt_Click(object sender, EventArgs e) {
            ExtendedMapLine em = lvExtended.SelectedObject;
            if(em != null) {
                if(ExtendedMappingForm.Execute(em, null, _config)) {
                    lvExtended.List.Changed(em);
                }
            }
        }

        /// <summary>
        /// Sends to the addresses typed in tbNotifications using a fresh MailSettings built from
        /// the on-screen fields, leaving _config untouched.
        /// </summary>
        private async void actTestMessage_Click(object sender, EventArgs e) {
            MailSettings ms = new MailSettings();
            GatherRedirectSettings(ms);
            await CaptureManager.SendNotification(ms, tbNotifications.Text, "Test Message", "", false);
        }

        /// <summary>
        /// The send-market-on-active option applies only in market-on-filled mode.
        /// </summary>
        private void rbMarketOnFilled_CheckedChanged(object sender, EventArgs e) {
            chkSendMarketOnActive.Enabled = rbMarketOnFilled.Checked;
        }
    }
}
