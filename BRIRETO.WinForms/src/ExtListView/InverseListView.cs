/*
 * A transposed, virtual-mode list view. Each visible column state of ColumnView becomes a row, and
 * each entity of List becomes a column headed by ColumnView.DefaultColumn's text for it. Rows are
 * built on demand in GetItem and cached by row index until the data or layout changes. While rows
 * are built, CheckColumnWidth collects the widest text per column, and a 100 ms timer applies
 * those widths in one batch. The row-setup dialog edits ColumnStates, and CSV export writes the
 * headers and rebuilt rows to a file or the clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BRIRETO.Utils;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.ListEventActions;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.WinForms.ExtListView
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class InverseListView<T, TList, TView> : ListView, IColumnSetupSupport, IListViewExport, IColumnAutoWidthSupport
        where T : class
        where TList : BaseExtList<T>, new()
        where TView : ExtView<T>, new()
    {
        private TList _list;
        /// <summary>
        /// One state per row; its Visibility string decides whether the row is hidden, shown, or
        /// shown in bold.
        /// </summary>
        protected readonly TColumnStates<T, InverseColumnState> _ColumnStates;

        public InverseListView()
            : this(Activator.CreateInstance<TList>(), Activator.CreateInstance<TView>())
        {
        }

        public ExtView<T> ColumnView { get; }

        #region Cache & Load List

        Timer _timer = new Timer();

        /// <summary>
        /// Initializes a new instance of the <see cref="InverseListView&lt;T, TList, TView&gt;"/> class.
        /// </summary>
        /// <param name="list">The list.</param>
        /// <param name="columnView">The column view.</param>
        private InverseListView(TList list, TView columnView)
        {
            _list = list;
            ColumnView = columnView;
            List.ListChanged += List_ListChanged;

            View = View.Details;
            VirtualMode = true;
            DoubleBuffered = true;
            FullRowSelect = true;
            AllowColumnReorder = false;
            _ColumnStates = new TColumnStates<T, InverseColumnState>(ColumnView);

            RefreshList();

            _timer.Tick += Timer_Tick;
            _timer.Interval = 100;
            _timer.Start();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Row index to built item; emptied by ClearCache whenever rows or cell data may differ.
        /// </summary>
        private readonly SortedList<int, ListViewItem> _listItemsCache = new SortedList<int, ListViewItem>();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer.Dispose();
                _timer = null;
                List.ListChanged -= List_ListChanged;
                _list.Dispose();
                _list = null;
                _boldFont?.Dispose();
                _boldFont = null;
            }
            base.Dispose(disposing);
        }

        #endregion

        private void Timer_Tick(object sender, EventArgs e)
        {
            UpdateWidths();
        }


        /// <summary>
        /// Retrieve the number of item.
        /// </summary>
        [Browsable(false)]
        public TList List => _list;

        protected void List_ListChanged(BaseExtList<T> sender, ListEventArgs<T> args)
        {
            // A Change action keeps the same entities, so only cell text is stale: cached rows are
            // dropped and every row redrawn. Any other action may add or remove entities, and so
            // columns, so the headers and row count are rebuilt.
            if (args.ActionType == ListActionType.Change)
            {
                ClearCache();
                if (VirtualListSize > 0)
                {
                    RedrawItems(0, VirtualListSize - 1, false);
                }
            }
            else
            {
                RefreshList();
            }
        }

        /// <summary>
        /// Reload the data in the virtual list.
        /// </summary>
        private void RefreshList()
        {
            ClearCache();

            // The row count covers only states not marked "Hidden".
            int viewSize = 0;
            foreach (InverseColumnState col in ColumnStates)
            {
                if (col.Visibility != "Hidden")
                {
                    viewSize++;
                }
            }
            VirtualListSize = viewSize;

            int index = 0;
            const string firstHeader = "";
            // Column 0 holds the row titles under an empty header; entity columns start at 1.
            CheckHeader(index++, new ColumnHeader { Text = firstHeader });
            foreach (T entity in List)
            {
                CheckHeader(index++, new ColumnHeader { Text = ColumnView.DefaultColumn.GetString(entity), TextAlign = ColumnView.DefaultColumn.Align });
            }

            // With 3 entities index ends at 4, so a view that had 6 columns loses columns 4 and 5.
            while (Columns.Count > index) //remove unused columns
                Columns.RemoveAt(index);
        }

        /// <summary>
        /// An existing header is reused, with its text and alignment copied, so its width is kept;
        /// only missing positions get a new header.
        /// </summary>
        private  void CheckHeader(int index, ColumnHeader header)
        {
            if (Columns.Count > index)
            {
                Columns[index].Text = header.Text;
                Columns[index].TextAlign = header.TextAlign;
            }
            else
            {
                Columns.Add(header);
            }
        }

        protected  override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            e.Item = GetItem(e.ItemIndex);
        }


        protected ListViewItem GetItem(int index)
        {
            if (_listItemsCache.ContainsKey(index))
            {
                return _listItemsCache[index];
            }

            var state = GetVisibleColumn(index);
            if (state == null)
            {
                // Dummy rows are not cached, so the row is rebuilt on the next request.
                return GetDummyItem(index);
            }
            else
            {               
                return _listItemsCache[index] = GetListViewItem(state);
            }
        }

        private ListViewItem GetDummyItem(int index)
        {
            var item = new ListViewItem();
            foreach (ColumnHeader column in Columns)
            {
                item.SubItems.Add("?");
            }
            return item;
        }

        protected void ClearCache()
        {
            _listItemsCache.Clear();
        }

        /// <summary>
        /// Returns the index-th state not marked "Hidden"; e.g. with visibilities Hidden, A,
        /// Hidden, Bold (A being any other value), index 0 gives the second state and index 1 the
        /// fourth. Past the last visible state it returns null.
        /// </summary>
        protected InverseColumnState GetVisibleColumn(int index)
        {
            int i = -1;
            foreach (InverseColumnState col in ColumnStates)
            {
                if (col.Visibility != "Hidden") i++;
                if (i == index)
                {
                    return col;
                }
            }
            return null;
        }


        /// <summary>
        /// Column 0 gets the localized title; each entity column i gets the text that ColumnView's
        /// column with this state's title gives for List[i - 1].
        /// </summary>
        protected virtual ListViewItem GetListViewItem(InverseColumnState state)
        {
            var newItem = new ListViewItem(state.LocalizedTitle);
            if (state.Visibility == "Bold")
            {
                newItem.Font = GetBoldFont();
            }
            
            var col = ColumnView[state.Title];
            // A state with no matching column gets one empty cell per entity column and no width
            // tracking.
            if (col == null)
            {
                for (int i = 1; i < Columns.Count; i++)
                {
                    newItem.SubItems.Add(string.Empty);
                }
                return newItem;
            }

            CheckColumnWidth(Columns[0], newItem.Text);
            // Without this, the item style would override the per-cell fonts and colors set below.
            newItem.UseItemStyleForSubItems = false;
            for (int i = 1; i < Columns.Count; i++)
            {
                // A column with no entity behind it gets null as the entity.
                var entity = List.Count >= i ? List[i - 1] : null;
                var newSub = newItem.SubItems.Add(col.GetString(entity));
                if (state.Visibility == "Bold")
                {
                    newSub.Font = GetBoldFont();
                }
                
                CheckColumnWidth(Columns[i], newSub.Text);

                // Color.Empty from the column means no custom color, so GetColor falls back to the
                // control's ForeColor or BackColor; other CustomColor values leave cells
                // uncolored.
                if (_CustomColor == CustomColor.Fore)
                {
                    newSub.ForeColor = GetColor(col.GetColor(entity), ForeColor);
                }
                else if (_CustomColor == CustomColor.Back)
                {
                    newSub.BackColor = GetColor(col.GetColor(entity), BackColor);
                }
            }
            return newItem;
        }

        private Color GetColor(Color col, Color def)
        {
            return col == Color.Empty ? def : col;
        }

        private Font _boldFont;
        private Font _boldFontBase;

        /// <summary>
        /// Cached, and rebuilt only when the control's Font differs from the one it was made from;
        /// Dispose releases it.
        /// </summary>
        private Font GetBoldFont()
        {
            if (_boldFont == null || _boldFontBase != Font)
            {
                _boldFontBase = Font;
                _boldFont = Tools.CreateNewFont(Font, FontStyle.Bold);
            }
            return _boldFont;
        }

        protected CustomColor _CustomColor = CustomColor.Fore;
        [Category("Appearance")]
        [DefaultValue(typeof(CustomColor), "Fore")]
        public CustomColor CustomColor
        {
            get { return _CustomColor; }
            // Rebuilds headers and clears the cache so rows are redrawn with the new coloring.
            set { _CustomColor = value; RefreshList(); }
        }

        #region Column Width

        /// <summary>
        /// Text width plus 18 px of padding; e.g. text measuring 60 px gives 78.
        /// </summary>
        protected virtual int MeasureColumnWidth(ColumnHeader header, string text, Font font)
        {
            return TextRenderer.MeasureText(text, Font).Width + 18;
        }

        /// <summary>
        /// Column index to the widest measured width still waiting for UpdateWidths.
        /// </summary>
        readonly SortedList<int, int> _widths = new SortedList<int, int>();

        /// <summary>
        /// Only ever widens: the width is compared with the pending width for the column, or its
        /// current width if none is pending. e.g. a header 80 wide and text needing 95 queue 95; a
        /// later 90 is ignored.
        /// </summary>
        private void CheckColumnWidth(ColumnHeader header, string text)
        {
            var w = MeasureColumnWidth(header, text, Font);
            var lw = header.Width;
            if (_widths.ContainsKey(header.Index)) lw = _widths[header.Index];
            
            if (lw < w)
            {
                _widths[header.Index] = w;
            }
        }

        private void UpdateWidths()
        {
            if (_widths.Count == 0)
            {
                return;
            }

            var width = new SortedList<int, int>(_widths);
            _widths.Clear();
            // All widths are applied inside one BeginUpdate/EndUpdate pair.
            BeginUpdate();
            foreach (KeyValuePair<int, int> w in width)
            {
                // Entries for columns removed since they were measured are skipped.
                if (w.Key < Columns.Count)
                {
                    Columns[w.Key].Width = w.Value;
                }
            }
            width.Clear();
            EndUpdate();
        }

        #endregion

        public bool Execute()
        {
            return Execute(Resources.Localize("Row Setup"), false, out var _);
        }

        /// <summary>
        /// On confirmation the view is rebuilt; saveAll is always returned false.
        /// </summary>
        public bool Execute(string title, bool showSaveAll, out bool saveAll)
        {
            saveAll = false;
            if (Dialogs.InverseColumnSelector.Execute(ColumnStates, ColumnView, title))
            {
                ResetView();
                return true;
            }
            return false;
        }
        public ColumnStates ColumnStatesBase { get { return ColumnStates; } }


        public TColumnStates<T, InverseColumnState> ColumnStates
        {
            get 
            {
                // Every read first calls CheckCurrentViewBeforeRead, so the row count, row lookup
                // and export all pass through it.
                _ColumnStates.CheckCurrentViewBeforeRead();
                return _ColumnStates; 
            }
        }

        
        public void ResetView()
        {
            RefreshList();
        }
        #region Export


        public void ExportToCsvFile()
        {
            ExportToCSV();
        }

        public void ExportToCsvClipboard()
        {
            var outp = new StringWriter();
            ExportToCSV(outp);
            Clipboard.SetText(outp.ToString());
        }


        private void ExportToCSV()
        {
            // Uses the header of the nearest enclosing docking panel, or the caption of the
            // nearest form, whichever comes first going up the parents; empty if neither is found.
            string GetFilename()
            {
                for (var p = Parent; p != null; p = p.Parent)
                {
                    if (p is Docking.BasePanel panel) return panel.HeaderText;
                    if (p is Form panel2) return panel2.Text;
                }
                return "";
            }

            // e.g. "Orders: 1.2" becomes "Orders  1_2".
            string FormatFilename(string s)
            {
                s = s.Replace("/", " ");
                s = s.Replace("\\", " ");
                s = s.Replace("'", " ");
                s = s.Replace("\"", " ");
                s = s.Replace("|", "I");
                s = s.Replace("<", " ");
                s = s.Replace(">", " ");
                s = s.Replace(".", "_");
                s = s.Replace(":", " ");
                return s;
            }

            var saveDlg = new SaveFileDialog
            {
                FileName = FormatFilename(GetFilename()),
                Filter = Resources.Localize("CSV files|*.csv|All files|*.*")
            };
            if (saveDlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            StreamWriter outp = null;
            try
            {
                outp = new StreamWriter(saveDlg.FileName);
            }
            catch (Exception e)
            {
                // When the file cannot be opened, the user sees the error message and nothing is
                // written.
                MessageDialog.AlertLocalized(FindForm(), "Cannot access file: {0}", e.Message);
            }

            if (outp == null)
            {
                return;
            }

            try
            {
                ExportToCSV(outp);
            }
            finally
            {
                outp.Close();
            }
        }

        private void ExportToCSV(TextWriter writer)
        {
            var first = true;

            string separator = ",";
            // Where the culture writes decimals with a comma, fields are separated by semicolons
            // so such numbers stay in one field.
            if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                separator = ";";

            foreach (ColumnHeader header in Columns)
            {
                if (!first)
                {
                    writer.Write(separator);
                }
                else
                {
                    first = false;
                }
                writer.Write(Tools.QuoteCSV(header.Text, separator));

            }
            writer.WriteLine();

            foreach (var col in ColumnStates)
            {
                if (col.Visibility != "Hidden")
                {
                    // Rows are built fresh rather than taken from the cache, which also queues
                    // column widths.
                    var item = GetListViewItem(col);
                    first = true;
                    foreach (ListViewItem.ListViewSubItem itm in item.SubItems)
                    {
                        if (!first)
                        {
                            writer.Write(separator);
                        }
                        else
                        {
                            first = false;
                        }
                        writer.Write(Tools.QuoteCSV(itm.Text, separator));
                    }
                    writer.WriteLine();
                }
            }
        }

        #endregion


        /// <summary>
        /// Sorting is not supported: this always reads empty and ignores writes, and SortReverse
        /// likewise always reads false.
        /// </summary>
        public string SortColumn
        {
            get { return string.Empty; }
            set { }
        }

        public bool SortReverse
        {
            get { return false; }
            set { }
        }

        public bool ChangeAutoColumnWidthSupported => false;

        [Browsable(false)]
        public bool AutoColumnWidth { get; set; }
    }
}
