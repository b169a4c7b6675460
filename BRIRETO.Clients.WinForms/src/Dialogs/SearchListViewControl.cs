/*
 * User control hosting a list view of type TListView with type-to-search: typed characters build a
 * search string, and the first item whose text contains it, ignoring case, is selected and
 * scrolled into view. Initialize must be called to hook the key handlers on the list view and,
 * optionally, on an extra search control whose text mirrors the search string. Space jumps to the
 * next match and Backspace trims the string; a failed search beeps and drops the last character. A
 * timer clears the search string three seconds after the last refresh.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public partial class SearchListViewControl<TListView> : UserControl
        where TListView : ListView, IColumnSetupSupport, IListViewExport, IColumnAutoWidthSupport, new()
    {
        protected internal TListView _ListView;

        private Control _searchControl;
        public TListView ListView { get; set; }
        /// <summary>
        /// The search scans items up to this count.
        /// </summary>
        public virtual int ItemsCount => ListView.VirtualListSize;

        private string _searchText = "";
        /// <summary>
        /// The Space hint tooltip on the search control is shown only once per instance of this
        /// control.
        /// </summary>
        private bool _showSpaceHint = true;

        public SearchListViewControl()
        {
            SuspendLayout();
            try
            {
                InitializeComponent();
                ListView = new TListView
                {
                    Parent = this,
                    Dock = DockStyle.Fill,
                    HideSelection = false,
                };

                // Bringing the Fill-docked list view to the front lets it take only the space left
                // by the bottom-docked SearchBar.
                ListView.BringToFront();
            }
            finally
            {
                ResumeLayout();
            }
        }

        public void Initialize(Control searchControl = null)
        {
            ListView.KeyPress += ListView_KeyPress;
            ListView.KeyUp += ListView_KeyUp;
            if (searchControl != null)
            {
                _searchControl = searchControl;
                _searchControl.KeyUp += ListView_KeyUp;
                _searchControl.KeyPress += ListView_KeyPress;
            }
        }

        private void ListView_KeyUp(object sender, KeyEventArgs e)
        {
            // Key-up handling applies only while a search is in progress.
            if (_searchText == string.Empty) return;
            e.Handled = true;
            if (e.KeyCode == Keys.Back)
            {
                _searchText = _searchText.Substring(0, _searchText.Length - 1);
                // The tooltip is shown only when the key came from the list view, not from the
                // search control.
                IncrementalSearch(false, sender != _searchControl);
            }
            else if (e.KeyCode == Keys.Space)
            {
                IncrementalSearch(true, sender != _searchControl);
            }
        }

        private void ListView_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar)) return;
            e.Handled = true;
            bool bNonStandard = sender == _searchControl;
            // Spaces are never appended from the search control, and never once a search has
            // started; from the list view, a space typed with no search in progress becomes the
            // first search character.
            if ((bNonStandard || _searchText != string.Empty) && e.KeyChar == ' ') return;
            _searchText += e.KeyChar.ToString();
            IncrementalSearch(false, !bNonStandard);
        }

        /// <summary>
        /// Process incremental search
        /// </summary>
        private void IncrementalSearch(bool fromNext, bool showToolTip = false)
        {
            if (ItemsCount == 0) return;
            // With nothing selected, the first item is selected so the search has a starting
            // index.
            if (ListView.SelectedIndices.Count == 0) ListView.Items[0].Selected = true;

            // Example: with item 4 selected, typing searches from item 4 (newIndex 3) so the
            // current item can still match, while Space searches from item 5 (newIndex 4).
            int newIndex = ListView.SelectedIndices[0] + (fromNext ? 0 : -1);
            // If nothing matches after newIndex, the search wraps and retries from index 0; the
            // retry is skipped when newIndex is -1, because the first pass already started at 0.
            // With no match at all, the selection is cleared.
            if (!IncrementalSearch(newIndex) && !(newIndex > -1 && IncrementalSearch(-1)))
                ListView.SelectedIndices.Clear();

            // An empty selection marks failure: beep, drop the last character of the search
            // string, and tint the search bar.
            if (ListView.SelectedIndices.Count == 0)
            {
                Tools.MessageBeep(Tools.MessageBeepType.Hand);
                _searchText = _searchText.Substring(0, _searchText.Length - 1);
                SearchBar.BackColor = Color.MistyRose;
            }
            else
                SearchBar.BackColor = Color.FromKnownColor(KnownColor.Info);

            RefreshToolTip(showToolTip);
        }

        private bool IncrementalSearch(int currentIndex)
        {
            // Returns true after selecting the first match at or after currentIndex + 1.
            var nItem = SearchText(currentIndex + 1, _searchText);
            if (nItem >= 0)
            {
                EnsureVisible(nItem);
                return true;
            }

            return false;
        }

        protected virtual void EnsureVisible(int index)
        {
            ListView.SelectedIndices.Clear();
            ListViewItem item = ListView.Items[index];
            item.Selected = true;
            item.Focused = true;
            item.EnsureVisible();
        }

        private void RefreshToolTip(bool showToolTip)
        {
            if (_searchText != string.Empty & showToolTip)
            {
                var search = Resources.Localize("Search: {0}", _searchText);
                if (ListView.SelectedIndices.Count > 0)
                    search = search + ". " + Resources.Localize("Press Space to find next");
                SearchBar.Text = search;
                SearchBar.Visible = true;
                // Restarting the timer on every refresh makes the three-second timeout count from
                // the latest keystroke.
                timerSearch.Stop();
                timerSearch.Start();
            }
            else
            {
                SearchBar.Visible = false;
                SearchBar.BackColor = Color.FromKnownColor(KnownColor.Info);
            }

            if (_searchControl != null)
            {
                _searchControl.Text = _searchText;
                if (_searchControl is TextBox textBox)
                {
                    // Red text signals that there is no current match, and the caret moves to the
                    // end of the text.
                    textBox.ForeColor = ListView.SelectedIndices.Count > 0 ? SystemColors.ControlText : Color.Red;
                    textBox.Select(_searchText.Length, 0);

                    if (_showSpaceHint)
                    {
                        toolTip.Show(Resources.Localize("Press Space to find next"), this, _searchControl.Location, toolTip.AutoPopDelay);
                        _showSpaceHint = false;
                    }
                }
            }
        }

        /// <summary>
        /// Timeout for incremental search
        /// </summary>
        private void timerSearch_Tick(object sender, EventArgs e)
        {
            // Clearing the string and refreshing with showToolTip false hides the search bar.
            timerSearch.Enabled = false;
            _searchText = string.Empty;
            RefreshToolTip(false);
        }

        protected virtual int SearchText(int currentIndex, string text)
        {
            // Scans linearly from currentIndex to the end without wrapping, and a negative start
            // returns -1 at once. Matching is a case-insensitive substring test done through
            // ToUpper; the length check only skips items shorter than the text.
            for (int i = currentIndex; i >= 0 && i < ItemsCount; i++)
            {
                ListViewItem item = ListView.Items[i];
                if (item.Text.Length >= text.Length && item.Text.ToUpper().IndexOf(text.ToUpper()) > -1)
                    return i;
            }

            return -1;
        }
    }
}
