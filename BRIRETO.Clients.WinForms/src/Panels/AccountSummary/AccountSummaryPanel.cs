/*
 * Shows one summary control per account or block of the selected multi-asset account, stacked in
 * flowPanel, and keeps them aligned and refreshed. OnShow subscribes to client balance,
 * account-summary and portfolio-margin events and to selection changes, re-adds the saved
 * summaries and rebuilds them for the current selection; OnHide removes the same subscriptions. A
 * selection change rebuilds AccountSummaries, reusing matching controls, disposing the rest and
 * ordering them by DefaultOrder. Column and header widths are equalised across all summaries, and
 * OnResize stretches each summary to the panel width but not below _maxWidth. Context-menu actions
 * act on the summary recorded when the menu opened.
 */
namespace BRIRETO.Clients.WinForms.Panels.AccountSummary
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using BRIRETO.Api;
    using BRIRETO.Api.Accounts;
    using BRIRETO.Api.Margin;
    using BRIRETO.Api.Utils;
    using BRIRETO.Clients.WinForms.Classes;
    using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
    using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
    using BRIRETO.Clients.WinForms.Classes.Global;
    using BRIRETO.WinForms.ActionList;
    using BRIRETO.WinForms.Classes;
    using BRIRETO.WinForms.Docking;
    using Action = BRIRETO.WinForms.ActionList.Action;
    using Global = Classes.Global.Global;

    [BusinessPanel("Account Summary", SuperCategory = "Account PL Summary", MultipleMode = MultipleMode.Single,
        ReleaseAutoShow = true)]
    public partial class AccountSummaryPanel : BasePanel
    {
        /// <summary>
        /// OnShow re-adds these saved summaries to flowPanel. SelectedAccountChanged replaces the
        /// contents with one summary per account or block, in display order.
        /// </summary>
        [XmlSerializable]
        [XmlArrayItem(Type = typeof(AccountSummaryFutures))]
        public List<AccountSummary> AccountSummaries = new List<AccountSummary>();

        /// <summary>
        /// Asset classes in the order the summaries were last shown, rewritten on every rebuild.
        /// Its first entry decides which newly created summary starts expanded.
        /// </summary>
        [XmlSerializable] public List<AssetClasses> DefaultOrder = new List<AssetClasses>();

        /// <summary>
        /// Summary the context menu was last opened over. It stays null until
        /// contextMenuStrip_Opening finds one, and actionList_Update disables every action while it
        /// is null.
        /// </summary>
        private AccountSummary _selectedAccountSummary;
        /// <summary>
        /// Re-entrancy guard: setting another list view's column width raises that view's width
        /// events, which call SyncColumns again.
        /// </summary>
        private bool _isSynchronizingColumns;
        /// <summary>
        /// Widest total column width among the summaries plus 5, used by UpdateChildrenWidths as
        /// the minimum child width; it is 0 until SyncColumns first runs.
        /// </summary>
        private int _maxWidth;
        /// <summary>
        /// Set when a balance event arrives while updateTimer is running; updateTimer_Tick consumes
        /// it.
        /// </summary>
        private bool _pendingUpdates;
        /// <summary>
        /// Previous selection seen by the one-argument SelectedAccountChanged, compared by ToString
        /// to detect a switch to a different account.
        /// </summary>
        private IMultiAssetAccountOrBlock _firstAccountSelection;

        public AccountSummaryPanel()
        {
            InitializeComponent();

            // Gives the export action its two variants, CSV and clipboard.
            actExport.Cases = new[]
            {
                actExportToCSV,
                actExportToClipboard
            };
        }

        private ITalriTia Client => Global.Client;

        protected override void OnShow()
        {
            base.OnShow();

            Client.Accounts.BalanceChanged += TalriTia_OnBalanceChanged;
            Client.Accounts.AccountSummaryChanged += TalriTia_OnAccountSummaryChanged;
            Client.Margin.PortfolioMarginChanged += TalriTia_OnPortfolioMarginChanged;
            Hub.Accounts.SelectedMultiAssetAob.PropertyChanged += SelectedAccountChanged;

            // PrepareControl removes each handler before adding it, so showing the panel again
            // does not double-subscribe.
            flowPanel.SuspendLayout();
            flowPanel.Controls.Clear();
            AccountSummaries.ForEach(accs =>
            {
                flowPanel.Controls.Add(accs);
                PrepareControl(accs);
            });
            flowPanel.ResumeLayout();

            // Passing true applies DefaultOrder, so the restored order is kept.
            SelectedAccountChanged(Hub.Accounts.SelectedMultiAssetAob.Value, true);
            AccountSummaries.ForEach(accs => accs.RefreshListView());
            // Recomputes child widths now that the controls are in place.
            OnResize(EventArgs.Empty);
        }

        protected override void OnHide()
        {
            base.OnHide();
            Client.Accounts.BalanceChanged -= TalriTia_OnBalanceChanged;
            Client.Accounts.AccountSummaryChanged -= TalriTia_OnAccountSummaryChanged;
            Client.Margin.PortfolioMarginChanged -= TalriTia_OnPortfolioMarginChanged;
            Hub.Accounts.SelectedMultiAssetAob.PropertyChanged -= SelectedAccountChanged;
        }

        public override ContextMenuStrip ContextMenu => contextMenuStrip;

        /// <summary>
        /// The timer is one-shot: it stops itself and runs one catch-up update only if events
        /// arrived during its 500 ms window.
        /// </summary>
        private void updateTimer_Tick(object sender, EventArgs e)
        {
            updateTimer.Stop();

            if (_pendingUpdates)
            {
                UpdateBalance();
                _pendingUpdates = false;
            }
        }

        private void TalriTia_OnPortfolioMarginChanged(ITalriTia _, PortfolioMarginChangedEventArgs __)
        {
            OnBalanceChanged();
        }

        private void TalriTia_OnAccountSummaryChanged(ITalriTia _, AccountSummaryChangedEventArgs __)
        {
            OnBalanceChanged();
        }

        private void TalriTia_OnBalanceChanged(ITalriTia _, BalanceChangedEventArgs __)
        {
            OnBalanceChanged();
        }

        /// <summary>
        /// Throttles updates: the first event updates at once and starts the timer, and later
        /// events within the window only set the flag. Example: events at 0, 100 and 300 ms give
        /// one update at 0 and one at about 500.
        /// </summary>
        private void OnBalanceChanged()
        {
            if (!updateTimer.Enabled)
            {
                UpdateBalance();
                updateTimer.Start();
            }
            else
                _pendingUpdates = true;
        }

        /// <summary>
        /// Summaries without an account are skipped.
        /// </summary>
        private void UpdateBalance()
        {
            foreach (AccountSummary accountSummary in AccountSummaries)
                if (accountSummary.Account != null)
                    accountSummary.UpdateAccount();
        }

        /// <summary>
        /// isDefaultOrder is true only when both the previous and the new selection exist and their
        /// texts differ, and its negation is passed on. So DefaultOrder is applied for a first
        /// selection or a repeat of the same account, and a switch from A to B keeps B's own order.
        /// </summary>
        private void SelectedAccountChanged(IMultiAssetAccountOrBlock value)
        {
            var isDefaultOrder = _firstAccountSelection != null && value != null &&
                                 _firstAccountSelection.ToString() != value.ToString();
            _firstAccountSelection = value;
            SelectedAccountChanged(value, !isDefaultOrder);
        }

        private void SelectedAccountChanged(IMultiAssetAccountOrBlock value, bool isDefaultOrder)
        {
            // A null selection leaves the current summaries untouched.
            if (value == null) return;
            var newSummaries = new List<AccountSummary>();

            // Copied so reordering does not change the selection's own collection.
            var accountOrBlocks = new List<IAccountOrBlock>(value.AccountOrBlocks);
            if (isDefaultOrder)
                OrderAccountSummaries(accountOrBlocks);

            foreach (IAccountOrBlock accountOrBlock in accountOrBlocks)
            {
                // Removing a reused summary from AccountSummaries keeps it from being disposed
                // below and from matching a second account.
                AccountSummary accs = AccountSummaries.Find(a => a.IsSuitableAccountFuzzyAsset(accountOrBlock));
                if (accs == null)
                {
                    accs = AccountSummary.Create(accountOrBlock);
                    // Only a new summary whose asset class heads DefaultOrder starts expanded, and
                    // only when the order is applied. The Collapsed assignment must follow
                    // PrepareControl, which resets Collapsed to false; reused summaries keep their
                    // state.
                    var isExpanded = isDefaultOrder && DefaultOrder.Count > 0 &&
                                     DefaultOrder[0] == accountOrBlock.GetAssetClass();
                    PrepareControl(accs);
                    accs.Collapsed = !isExpanded;
                }
                else
                    AccountSummaries.Remove(accs);

                accs.Account = accountOrBlock;
                newSummaries.Add(accs);
            }

            // Recorded from the new list so the next ordered rebuild reproduces this sequence.
            DefaultOrder.Clear();
            newSummaries.ForEach(acc => { DefaultOrder.Add(acc.Account.GetAssetClass()); });

            // Whatever is left matched no account in the new selection and is disposed.
            AccountSummaries.ForEach(accs => accs.Dispose());
            AccountSummaries.Clear();
            AccountSummaries.AddRange(newSummaries);

            flowPanel.SuspendLayout();
            flowPanel.Controls.Clear();
            AccountSummaries.ForEach(accs => flowPanel.Controls.Add(accs));
            flowPanel.ResumeLayout();
            SyncHeaders();
        }

        /// <summary>
        /// Moves accounts whose asset class appears in DefaultOrder to the front, in DefaultOrder's
        /// sequence, taking only the first match per class; the others keep their relative order
        /// behind them. Example: accounts A, B, C with classes x, y, z and DefaultOrder z, x give
        /// C, A, B.
        /// </summary>
        private void OrderAccountSummaries(List<IAccountOrBlock> accounts)
        {
            var newAccounts = new List<IAccountOrBlock>();

            foreach (AssetClasses ac in DefaultOrder)
            {
                IAccountOrBlock newAccount = accounts.Find(a => a.GetAssetClass() == ac);
                if (newAccount != null)
                {
                    newAccounts.Add(newAccount);
                    accounts.Remove(newAccount);
                }
            }

            accounts.InsertRange(0, newAccounts);
        }

        /// <summary>
        /// Unsubscribing first leaves exactly one handler of each kind however often this runs for
        /// a control.
        /// </summary>
        private void PrepareControl(AccountSummary control)
        {
            control.Collapsed = false;
            control.ListView.ColumnWidthChanged -= ListView_ColumnWidthChanged;
            control.ListView.ColumnWidthChanging -= ListView_ColumnWidthChanging;
            control.HeaderSizeChanged -= control_HeaderSizeChanged;
            control.CollapsedChanged -= control_CollapsedChanged;
            control.ListView.ColumnWidthChanged += ListView_ColumnWidthChanged;
            control.ListView.ColumnWidthChanging += ListView_ColumnWidthChanging;
            control.HeaderSizeChanged += control_HeaderSizeChanged;
            control.CollapsedChanged += control_CollapsedChanged;
            control.ContextMenuStrip = contextMenuStrip;
        }

        private void control_CollapsedChanged()
        {
            OnResize(EventArgs.Empty);
        }

        private void control_HeaderSizeChanged(object sender, EventArgs<Control> e)
        {
            SyncHeaders();
        }

        /// <summary>
        /// The first pass collects the widest header at each position across all summaries; the
        /// second widens each header's right margin by its shortfall on top of 3, so the headers
        /// line up. Example: widths 40 and 55 at position 0 give the narrower header a right margin
        /// of 18.
        /// </summary>
        private void SyncHeaders()
        {
            List<int> maxWidths = new List<int>();

            AccountSummaries.ForEach(accs =>
            {
                for (int i = 0; i < accs.HeaderPanel.Controls.Count; i++)
                {
                    Control header = accs.HeaderPanel.Controls[i];
                    // Positions are visited in order, so the list grows by one exactly when a
                    // summary has more headers than any seen before.
                    if (maxWidths.Count == i)
                        maxWidths.Add(0);

                    maxWidths[i] = Math.Max(maxWidths[i], header.Size.Width);
                }
            });

            AccountSummaries.ForEach(accs =>
            {
                for (int i = 0; i < accs.HeaderPanel.Controls.Count; i++)
                {
                    Control header = accs.HeaderPanel.Controls[i];
                    int missedWidth = maxWidths[i] - header.Size.Width;
                    header.Margin = new Padding(header.Margin.Left, header.Margin.Top, 3 + missedWidth,
                        header.Margin.Bottom);
                }
            });
        }

        /// <summary>
        /// Syncs during the drag as well as after it, in ListView_ColumnWidthChanged.
        /// </summary>
        private void ListView_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        {
            SyncColumns((System.Windows.Forms.ListView)sender, e.ColumnIndex);
        }

        private void ListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            SyncColumns((System.Windows.Forms.ListView)sender, e.ColumnIndex);
        }

        /// <summary>
        /// Copies the width of column colInd from the source view to every other summary that has
        /// that column, then resizes. Each summary's total is summed before its column is
        /// overwritten.
        /// </summary>
        private void SyncColumns(System.Windows.Forms.ListView listView, int colInd)
        {
            if (_isSynchronizingColumns) return;
            _isSynchronizingColumns = true;

            _maxWidth = 0;
            foreach (AccountSummary accountSummary in AccountSummaries)
            {
                var width = 0;
                foreach (ColumnHeader header in accountSummary.ListView.Columns)
                    width += header.Width;

                if (width > _maxWidth)
                    _maxWidth = width;

                if (accountSummary.ListView != listView)
                    if (colInd < accountSummary.ListView.Columns.Count)
                        accountSummary.ListView.Columns[colInd].Width = listView.Columns[colInd].Width;
            }

            _maxWidth += 5;

            _isSynchronizingColumns = false;

            OnResize(EventArgs.Empty);
        }

        /// <summary>
        /// Width minus ClientSize.Width is the space taken by flowPanel's vertical scroll bar. When
        /// growing, base layout runs before children are widened; when shrinking, children are
        /// narrowed first. If the bar then appears or disappears, widths are recomputed with the
        /// new bar width.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // flowPanel is null until InitializeComponent assigns it.
            if (flowPanel == null)
            {
                base.OnResize(e);
                return;
            }

            var oldBarWidth = flowPanel.Width - flowPanel.ClientSize.Width;

            if (Size.Width > flowPanel.Size.Width)
            {
                base.OnResize(e);
                UpdateChildrenWidths(Size.Width - oldBarWidth);
            }
            else
            {
                UpdateChildrenWidths(Size.Width - oldBarWidth);
                base.OnResize(e);
            }

            int newBarWidth = flowPanel.Width - flowPanel.ClientSize.Width;

            if (newBarWidth != oldBarWidth)
                UpdateChildrenWidths(Size.Width - newBarWidth);
        }

        /// <summary>
        /// Example: parent 400 with no padding, child margin 6 and _maxWidth 450 gives width 450,
        /// wider than the panel.
        /// </summary>
        private void UpdateChildrenWidths(int parentWidth)
        {
            foreach (Control control in flowPanel.Controls)
                control.Width = Math.Max(_maxWidth,
                    parentWidth - flowPanel.Padding.Horizontal - control.Margin.Horizontal);
        }

        /// <summary>
        /// Sizes each added summary to the current client width.
        /// </summary>
        private void flowPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            UpdateChildrenWidths(flowPanel.ClientSize.Width);
        }

        /// <summary>
        /// This and the other action handlers dereference _selectedAccountSummary;
        /// actionList_Update keeps them disabled while it is null.
        /// </summary>
        private void actExportToClipboard_Click(object sender, EventArgs e)
        {
            _selectedAccountSummary.ExportToClipboard();
        }

        private void actExportToCSV_Click(object sender, EventArgs e)
        {
            _selectedAccountSummary.ExportToCSV();
        }

        private void actFont_Click(object sender, EventArgs e)
        {
            if (fontDialog.ShowDialog() == DialogResult.OK)
                _selectedAccountSummary.SetFont(fontDialog.Font);
        }

        /// <summary>
        /// Also bound to actColumnSetup in InitializeComponent.
        /// </summary>
        private void actRowSetup_Click(object sender, EventArgs e)
        {
            _selectedAccountSummary.SetupColumns();
        }

        private void actAllCurrencies_Click(object sender, EventArgs e)
        {
            _selectedAccountSummary.AllCurrencies = !_selectedAccountSummary.AllCurrencies;
        }

        private void actionList_Update(object sender, EventArgs e)
        {
            var selected = _selectedAccountSummary != null;

            actColumnSetup.Enabled =
            actRowSetup.Enabled =
            actExport.Enabled =
            actExportToClipboard.Enabled =
            actExportToCSV.Enabled =
            actFont.Enabled =
            actAllCurrencies.Enabled = selected;

            actAllCurrencies.Checked = _selectedAccountSummary != null && _selectedAccountSummary.AllCurrencies;

            // Row setup and column setup are mutually exclusive, chosen by whether the header was
            // the last control clicked.
            if (_selectedAccountSummary != null)
            {
               actRowSetup.Enabled = !_selectedAccountSummary.IsHeaderLastClicked;
               actColumnSetup.Enabled = _selectedAccountSummary.IsHeaderLastClicked;

            }
        }

        /// <summary>
        /// Walks up from the control under the menu to its owning AccountSummary and records the
        /// clicked control, which IsHeaderLastClicked reflects. If none is found, the previous
        /// selection stays.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Control control = contextMenuStrip.SourceControl;

            while (control != null)
            {
                if (control is AccountSummary summary)
                {
                    _selectedAccountSummary = summary;
                    _selectedAccountSummary.SetLastClickedControl(contextMenuStrip.SourceControl);
                    break;
                }

                control = control.Parent;
            }
        }
    }
}
