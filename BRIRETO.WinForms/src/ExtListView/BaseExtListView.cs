/*
 * Shows a BaseExtList<T> in a virtual-mode WinForms ListView, with columns taken from an
 * ExtView<T> and per-column ColumnState settings. Change events from the list go to
 * ViewListChanged, which either redraws one cached row or calls RefreshList. Rows are built lazily
 * by CreateItem and kept in an index-keyed cache that RefreshList and ClearCache invalidate. A 100
 * ms timer applies queued auto-widths and, about once a second, checks whether the control is
 * hidden; while it is hidden or inside BeginUpdate/EndUpdate, refreshes are only recorded in
 * _changed. SelectedObjectsImpl mirrors the selected indices as objects, and visible columns can
 * be exported as CSV to a file or the clipboard.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.ListEventActions;
using BRIRETO.WinForms.ExtList.Views;
using LanguageExt;
using Encoding = System.Text.Encoding;
using FontStyle = BRIRETO.WinForms.ExtList.Colors.FontStyle;

namespace BRIRETO.WinForms.ExtListView
{
    /// <summary>
    ///   Расширенный элемент управления ListView
    /// </summary>
    [SuppressMessage("ReSharper", "PublicConstructorInAbstractClass")]
    public partial class BaseExtListView<T, TList> : ListView, IColumnSetupSupport, IListViewExport, IColumnAutoWidthSupport
        where T : class
        where TList : BaseExtList<T>, new()
    {
        /// <summary>
        /// Width given to auto-sized headers before they are measured. UpdateWidths also treats
        /// widths at or below this as not worth applying.
        /// </summary>
        protected const int EmptyColumnWidth = 18;
        /// <summary>
        /// Win32 message and flag numbers used with WndProc and SendMessage below.
        /// </summary>
        protected const int WM_PAINT = 15;
        private const int ColumnHorizontalPadding = 5;
        private const int WM_WINDOWPOSCHANGING = 0x0046;
        private const uint SWP_NOSIZE = 0x0001;
        private const uint LVM_GETNEXTITEM = 0x100C;
        private const uint LVM_GETTOPINDEX = 0x1027;
        private const uint LvniFocused = 0x0001;

        /// <summary>
        /// Backing fields for ColumnView and ColumnStates. The ColumnView setter rebuilds both of
        /// them together.
        /// </summary>
        protected ExtView<T> _columnView;
        protected TColumnStates<T, ColumnState> _ColumnStates;

        // ReSharper disable once PublicConstructorInAbstractClass
        public BaseExtListView(ExtView<T> view) : this(new TList(), view)
        {
        }

        /// <summary>
        /// Registers the control with a designer container, which then disposes it together with
        /// its other components.
        /// </summary>
        public BaseExtListView(IContainer container, ExtView<T> view) : this(new TList(), view)
        {
            container.Add(this);
        }

        /// <summary>
        /// The order matters here. InitializeComponent creates `components`, which the timer needs.
        /// List must be set before PrepareListEvents subscribes to RenderList. Column states and
        /// SelectedObjects need columnView, whose DefaultColumn supplies the selection comparer, so
        /// a null view fails here. ResetView then builds columns and rows.
        /// </summary>
        protected BaseExtListView(TList list, ExtView<T> columnView)
        {
            InitializeComponent();
            List = list ?? throw new ArgumentNullException(nameof(list));

            _columnView = columnView;
            // Wraps the base item collection so that every read first calls SyncExtList, which
            // catches VirtualListSize up with RenderList.
            Items = new ListViewItemCollection(this, base.Items);
            AllowAutoFilter = true;
            AllowFilter = true;
            AllowCustomSort = true;
            PrepareListEvents();
            View = View.Details;
            // Virtual mode means rows come only from OnRetrieveVirtualItem and GetItem. The base
            // Items never stores real items.
            VirtualMode = true;
            DoubleBuffered = true;
            FullRowSelect = true;
            AllowColumnReorder = true;
            _ColumnStates = new TColumnStates<T, ColumnState>(ColumnView, MigrateColumnState);
            SelectedObjects = CreateSelectedObjectsCollection();
            ResetView();
            // The timer ticks every 100 ms for the control's whole life and is disposed through
            // `components`.
            _timer = new Timer(components);
            _timer.Tick += m_Timer_Tick;
            _timer.Interval = 100;
            _timer.Start();
            // The holder collects auto-width requests from CheckColumnWidth until UpdateWidths
            // flushes them. The lambda reads AllowColumnAutoShrink at the moment it is called, not
            // when the holder is created.
            _widths = new ColumnResizer.ColumnWidthHolder(() => AllowColumnAutoShrink);
        }

        public delegate void OnSelectedObjectChangedEvent(T value);

        /// <summary>
        /// Raised after each item selection change outside a refresh, with the first selected
        /// object or null.
        /// </summary>
        public event OnSelectedObjectChangedEvent SelectedObjectChanged;
        /// <summary>
        /// Raised by SelectedObjectsImpl each time it rebuilds its contents from the selected
        /// indices.
        /// </summary>
        public event EventHandler SelectedObjectsChanged;

        public ICollection<T> SelectedObjects { get; }

        [Browsable(false)]
        public ExtView<T> ColumnView
        {
            get => _columnView;

            // Assigning a view discards the previous column states and rebuilds columns and rows
            // at once.
            set
            {
                _columnView = value;
                _ColumnStates = new TColumnStates<T, ColumnState>(ColumnView, MigrateColumnState);
                ResetView();
            }
        }

        private bool ShouldSerializeColumnView() => false;

        public event Action<T> ItemClicked;

        /// <summary>
        /// Unsubscribes from List rather than RenderList and disposes the list itself, so this
        /// control owns the list it was given.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                List.ListChanged -= ViewListChanged;
                List.Dispose();
                _timer.Tick -= m_Timer_Tick;
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the column selector on the current states. Only when the user accepts are the
        /// columns rebuilt through ResetColumns. saveAll is passed back from the selector
        /// unchanged.
        /// </summary>
        public bool Execute(string title, bool showSaveAll, out bool saveAll)
        {
            var result = ColumnSelectorExt.Execute(ColumnStates, ColumnView, title, showSaveAll, out saveAll);
            if (result)
            {
                ResetColumns();
                return true;
            }

            return false;
        }

        public virtual ColumnStates ColumnStatesBase => ColumnStates;

        public TColumnStates<T, ColumnState> ColumnStates
        {
            get
            {
                // Lets the state collection bring itself in line with the current view before
                // anyone reads it.
                _ColumnStates.CheckCurrentViewBeforeRead();
                return _ColumnStates;
            }
        }

        /// <summary>
        /// Hook that TColumnStates calls for each state, so that derived views can adapt stored
        /// column settings. The base does nothing.
        /// </summary>
        protected virtual void MigrateColumnState(ColumnState state)
        {
        }

        /// <summary>
        /// Virtual so that derived classes can listen to a different list. It runs from the
        /// constructor, so overrides run before the derived constructor body has run.
        /// </summary>
        protected virtual void PrepareListEvents()
        {
            RenderList.ListChanged += ViewListChanged;
        }

        protected virtual ICollection<T> CreateSelectedObjectsCollection() => new SelectedObjectsImpl(this);

        /// <summary>
        /// Full rebuild: cached rows are dropped, headers are recreated from the column states, and
        /// then the row count and selection are restored.
        /// </summary>
        public void ResetView()
        {
            ClearCache();
            CreateColumns();
            RefreshList();
        }

        protected virtual void ResetColumns()
        {
            ResetView();
        }


        /// <summary>
        /// The base view has no sorting: it reports no sort column and ignores assignments. Derived
        /// views override these.
        /// </summary>
        public virtual string SortColumn
        {
            get => string.Empty;
            set { }
        }

        public virtual bool SortReverse
        {
            get => true;
            set { }
        }

        #region List helper methods

        /// <summary>
        /// Auto-widths are applied on every tick. The hidden-state check is limited to roughly once
        /// a second because IsHidden walks the parent chain.
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            UpdateWidths();
            if (DateTime.Now - _lastCheckSuspendState > TimeSpan.FromSeconds(1))
            {
                CheckSuspendState();
                _lastCheckSuspendState = DateTime.Now;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            CheckSuspendState();
        }

        private void CheckSuspendState()
        {
            // `hidden` holds the opposite of IsHidden(), so it is true when the control is
            // showing. The first branch marks the control hidden when it has just become hidden.
            // The second branch clears the mark when the control shows again and replays a refresh
            // that ViewListChanged skipped.
            bool hidden = !IsHidden();
            if (!_isHidden && !hidden)
            {
                _isHidden = true;
            }
            if (_isHidden && hidden)
            {
                _isHidden = false;
                if (_changed)
                {
                    RefreshList();
                }
            }
        }

        /// <summary>
        /// Walks up the parents until it reaches a Form. The control counts as hidden if any
        /// TabPage on the way is not the selected tab of its TabControl, or if no Form is reached
        /// at all, as happens with a control that is not yet parented.
        /// </summary>
        private bool IsHidden()
        {
            Control control = Parent;
            while (control != null && !(control is Form))
            {
                if (control is TabPage tabPage && tabPage.Parent != null && ((TabControl) tabPage.Parent).SelectedTab != tabPage)
                {
                    return true;
                }
                control = control.Parent;
            }
            return control == null;
        }

        [Browsable(false)]
        public TList List { get; }

        protected virtual BaseExtList<T> RenderList => List;

        public ListViewItemCollection Items { get; }

        /// <summary>
        /// Calls SyncExtList before reading so that indices are not read while VirtualListSize lags
        /// behind RenderList.Count.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public new SelectedIndexCollection SelectedIndices
        {
            get
            {
                Items.SyncExtList();
                return base.SelectedIndices;
            }
        }

        protected virtual void ViewListChanged(BaseExtList<T> sender, ListEventArgs<T> args)
        {
            // While updating or hidden, events are only recorded. EndUpdate or CheckSuspendState
            // later runs one full RefreshList.
            if (!Updating && !_isHidden)
            {
                if (args.ActionType == ListActionType.Change)
                {
                    // A changed row is redrawn only if it was cached, because a row that was never
                    // built will be created fresh when it is next shown. The bounds check skips
                    // rows past the current virtual size.
                    if (RemoveCacheItem(args.Index) && args.Index < Items.Count)
                    {
                        RedrawItems(args.Index, args.Index, true);
                    }
                }
                else
                {
                    // Inserts, removes and other actions alter positions, so the cache is cleared
                    // from the affected index on through RefreshList(from).
                    RefreshList(args.Index);
                }
            }
            else
            {
                _changed = true;
            }
        }

        protected virtual void CreateColumns()
        {
            if (IsDisposed)
            {
                return;
            }

            ClearCache();
            Columns.Clear();
            BeginUpdate();
            try
            {
                // The row count is saved and restored afterwards, so the rows survive the header
                // rebuild.
                var count = VirtualListSize;
                VirtualListSize = 0; // fake empty list? required to add header successfully
                ColumnStates.CheckCurrentViewBeforeRead();
                var headers = GetColumnHeaders();
                // A 1-pixel trailing header is added with the real ones and removed after the
                // measuring. The removal index headers.Count - 1 points at it because it was the
                // last one added.
                var emptyHeader = new ColumnHeader {Text = string.Empty, Width = 1};
                headers.Add(emptyHeader);
                Columns.AddRange(headers.ToArray());
                // Measuring runs when auto width is on, or when no column has a usable width, for
                // example when every header got the 18-pixel placeholder from GetColumnHeader. A
                // title 80 pixels wide then gets a width of 92.
                if (AutoColumnWidth || Columns.Cast<ColumnHeader>().All(c => c.Width <= EmptyColumnWidth))
                {
                    // the headers' widths (as AutoResizeColumns(HeaderSize), whose Mono layout reads every item: a virtual list has none to read)
                    foreach (ColumnHeader c in Columns)
                        c.Width = TextRenderer.MeasureText(c.Text, Font).Width + 12;
                }
                Columns.RemoveAt(headers.Count - 1);
                VirtualListSize = count;
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Keeps the states in their stored order and skips any state whose title has no column in
        /// the view, is hidden, or whose column is not accessible. It also records whether any kept
        /// column has a percentage width, which later enables stretching.
        /// </summary>
        private List<ColumnHeader> GetColumnHeaders()
        {
            var result = new List<ColumnHeader>();
            _isColumnsStretched = false;
            foreach (var state in ColumnStates)
            {
                var col = _columnView[state.Title];
                if (col != null && state.Visible && col.Accessible)
                {
                    var header = GetColumnHeader(col, state);
                    if (col.WidthPercent > 0)
                    {
                        _isColumnsStretched = true;
                    }
                    result.Add(header);
                }
            }
            return result;
        }

        public virtual void RedrawVisibleItems(bool invalidateOnly) => RedrawVisibleItems(invalidateOnly, 0);

        /// <summary>
        /// Redraws from `from`, raised to the top visible row, down to the last row whose bounds
        /// still meet the client area. Example: top row 10, from 0, rows 10 to 24 visible → rows 10
        /// to 24 are redrawn. When `from` is the top row, the scan starts one row later, so a
        /// single visible row is still redrawn by the else branch.
        /// </summary>
        private void RedrawVisibleItems(bool invalidateOnly, int from)
        {
            if (!Created)
            {
                return;
            }
            ListViewItem top = TopItem;
            if (top == null)
            {
                return;
            }
            int topItemIndex = top.Index;
            bool topItemToRedraw = from == topItemIndex;
            from = Math.Max(from, TopItem.Index);
            ListViewItem fromItem = null;
            for (int idx = topItemToRedraw ? from + 1 : from; idx < RenderList.Count; idx++)
            {
                if (!ClientRectangle.IntersectsWith(Items[idx].Bounds))
                {
                    break;
                }
                fromItem = Items[idx];
            }
            if (fromItem != null)
            {
                RedrawItems(from, fromItem.Index, invalidateOnly);
            }
            else if (topItemToRedraw)
            {
                RedrawItems(from, from, invalidateOnly);
            }
        }

        /// <summary>
        /// Starting at the top row, yields the Tag object of each row whose bounds meet the client
        /// area, and stops at the first row that does not.
        /// </summary>
        public IEnumerable<T> VisibleItems
        {
            get
            {
                ListViewItem topItem = TopItem;
                if (topItem == null)
                {
                    yield break;
                }
                int end;
                for (int idx = topItem.Index; idx < Items.Count && ClientRectangle.IntersectsWith(Items[idx].Bounds); idx = end + 1)
                {
                    yield return (T) Items[idx].Tag;
                    end = idx;
                }
            }
        }

        /// <summary>
        /// With clearCacheOnly, only the rows on screen are redrawn. The cache is not cleared, so
        /// rows come back from cache. An empty list is skipped.
        /// </summary>
        public virtual void RefreshList(bool clearCacheOnly)
        {
            if (clearCacheOnly)
            {
                if (RenderList.Count > 0)
                {
                    RedrawVisibleItems(false);
                }
            }
            else
            {
                RefreshList();
            }
        }

        public virtual void RefreshList() => RefreshList(-1);

        /// <summary>
        /// `from` = -1 drops the whole row cache. Any other value drops only the rows at or after
        /// that index.
        /// </summary>
        public virtual void RefreshList(int from)
        {
            if (IsDisposed)
            {
                return;
            }
            // Selection and the last selected object are captured before anything changes, so they
            // can be restored by object after the row indices shift.
            var selected = new List<T>(SelectedObjects);
            var item = _lastObject;
            // Asks the native control for the focused row, since that may differ from the managed
            // FocusedItem after rows have been removed.
            int focusedIdx = IsHandleCreated ? (int) Tools.SendMessage(Handle, LVM_GETNEXTITEM, unchecked((uint) -1), LvniFocused) : -1;
            if (focusedIdx > -1 && focusedIdx < Math.Min(RenderList.Count, VirtualListSize) && FocusedItem != null) // workaround bug in System.Windows.Forms.ListView (focus stays on deleted item)
            {
                FocusedItem.Focused = false;
            }
            ClearCache(from);
            if (VirtualListSize != RenderList.Count)
            {
                // When the list shrinks, the view first scrolls back so the top row is not past
                // the new end. Example: size 100 to 40 with top row 70 → lastIndex 39, so TopItem
                // becomes row 39 before the size is set to 40.
                int lastIndex = Math.Min(RenderList.Count, VirtualListSize) - 1;
                int topIndex = IsHandleCreated ? (int) Tools.SendMessage(Handle, LVM_GETTOPINDEX, 0, 0) : 0;
                if (lastIndex >= 0 && topIndex > lastIndex)
                {
                    TopItem = Items[lastIndex];
                }
                VirtualListSize = RenderList.Count;
            }
            else if (RenderList.Count > 0)
            {
                // The row count is unchanged, so only the rows on screen from `from` onward are
                // redrawn. Max(0, from) turns -1 into 0.
                RedrawVisibleItems(false, Math.Max(0, @from));
            }
            else
            {   
                Refresh();
            }
            try
            {
                // _inRefresh mutes OnSelectedIndexChanged and OnItemSelectionChanged while the
                // selection is rebuilt, so listeners do not see the selection being cleared and
                // re-added.
                _inRefresh = true;
                SelectedObjects.Clear();
                foreach (var val in selected)
                {
                    SelectedObjects.Add(val);
                }
                // Selects and focuses the last selected object again at its new index. If it has
                // left the list, it is forgotten.
                if (item != null)
                {
                    int idx = RenderList.IndexOf(item);
                    if (idx < 0)
                    {
                        _lastObject = default(T);
                    }
                    else
                    {
                        var listViewItem = Items[idx];
                        listViewItem.Selected = true;
                        listViewItem.Focused = true;
                    }
                }
            }
            finally
            {
                _inRefresh = false;
            }
        }

        /// <summary>
        /// Treats Color.Empty as "no colour set" and falls back to the control's colour.
        /// </summary>
        private Color GetColor(Color col, Color def) => col == Color.Empty ? def : col;

        /// <summary>
        /// One lazily created font for each FontStyle value, used as an array index. None is never
        /// stored because it maps to the control's own font.
        /// </summary>
        private readonly Font[] _fontByStyle = new Font[255];

        private Font GetFont(FontStyle fontStyle)
        {
            if (fontStyle == FontStyle.None)
            {
                return Font;
            }
            Font font = _fontByStyle[(int)fontStyle];
            if (font == null)
            {
                font = Tools.CreateNewFont(Font, FontStyler<T>.Convert(fontStyle));
                _fontByStyle[(int)fontStyle] = font;
            }
            return font;
        }

        /// <summary>
        /// Builds the rows the native control is about to ask for ahead of time, with the end
        /// clamped so that a range past the list builds nothing extra.
        /// </summary>
        protected override void OnCacheVirtualItems(CacheVirtualItemsEventArgs e)
        {
            for (int idx = e.StartIndex; idx <= Math.Min(ItemsCount - 1, e.EndIndex); idx++)
            {
                GetItem(idx);
            }
        }

        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs e)
        {
            e.Item = GetItem(e.ItemIndex);
            // A cached row built before the columns changed has the wrong number of subitems, so
            // it is rebuilt for the current columns.
            if (e.Item.SubItems.Count != Columns.Count)
            {
                RemoveCacheItem(e.ItemIndex);
                e.Item = GetItem(e.ItemIndex);
            }
        }

        private readonly SortedList<int, ListViewItem> _listViewItemCache = new SortedList<int, ListViewItem>();

        /// <summary>
        /// Valid indices are built once and then served from the cache until a ClearCache or
        /// RemoveCacheItem call. Out-of-range indices get a throwaway row of "?" that is not
        /// cached.
        /// </summary>
        protected virtual ListViewItem GetItem(int index)
        {
            if (index >= 0 && index < ItemsCount)
            {
                if (_listViewItemCache.TryGetValue(index, out var item))
                {
                    return item;
                }
                _misses++;
                return _listViewItemCache[index] = CreateItem(index);
            }
            return GetDummyItem(index);
        }

        protected virtual int ItemsCount => RenderList.Count;

        private ListViewItem GetDummyItem(int a)
        {
            var item = new ListViewItem();
            foreach (var _ in Columns)
            {
                item.SubItems.Add("?");
            }
            return item;
        }

        protected bool RemoveCacheItem(int index) => _listViewItemCache.Remove(index);

        /// <summary>
        /// With from = -1 and a non-empty cache, everything is cleared at once. Otherwise every key
        /// at or above from is removed; with from = 5 and keys 2, 5 and 9, keys 5 and 9 go.
        /// </summary>
        protected void ClearCache(int from = -1)
        {
            if (_listViewItemCache.Count > 0 && from == -1)
            {
                _listViewItemCache.Clear();
            }
            else
            {
                // ToList makes a copy of the keys first, because entries cannot be removed from
                // the SortedList while its key view is being enumerated.
                foreach (var k in _listViewItemCache.Keys.Where(k => k >= from).ToList())
                {
                    RemoveCacheItem(k);
                }
            }
        }

        private Font _cachedFont;
        /// <summary>
        /// Caches the Font getter for the measuring done once per cell in CreateItem. The Font
        /// setter resets it.
        /// </summary>
        protected Font CachedFont => _cachedFont ?? (_cachedFont = Font);

        public override Font Font
        {
            get
            {
                return base.Font;
            }

            set
            {
                base.Font = value;
                _cachedFont = null;
            }
        }


        /// <summary>
        /// Builds the row for one list object. The default column chooses the colours and font for
        /// the whole row. Each column then sets its text and may set its own colours; if any cell's
        /// colour differs from the row default, UseItemStyleForSubItems is turned off so that cell
        /// colours are painted.
        /// </summary>
        protected virtual ListViewItem CreateItem(int index)
        {
            var item = new ListViewItem();
            item.Tag = RenderList[index];
            var obj = RenderList[index];
            item.UseItemStyleForSubItems = true;
            Color defColor = Color.Empty;
            Color defBackColor = Color.Empty;
            try
            {
                // In Back mode, defColor holds the back colour, so the per-cell checks below
                // compare back colours. Only BackAndFore uses defBackColor as well.
                if (_CustomColor == CustomColor.Fore)
                {
                    item.ForeColor = defColor = GetColor(_columnView.DefaultColumn.GetColor(obj), ForeColor);
                }
                else if (_CustomColor == CustomColor.Back)
                {
                    item.BackColor = defColor = GetColor(_columnView.DefaultColumn.GetColor(obj), BackColor);
                }
                else if (_CustomColor == CustomColor.BackAndFore)
                {
                    item.ForeColor = defColor = GetColor(_columnView.DefaultColumn.GetColor(obj), ForeColor);
                    item.BackColor = defBackColor = GetColor(_columnView.DefaultColumn.GetBackColor(obj), BackColor);
                }
                item.Font = GetFont(_columnView.DefaultColumn.GetFontStyle(obj));
            }
            catch
            {
                item.BackColor = SystemColors.Window;
                item.ForeColor = Color.Red;
            }
            foreach (ColumnHeader ch in Columns)
            {
                // Only headers built by GetColumnHeader carry an IColumn<T> in Tag. Any other
                // header gets no subitem from this loop.
                var col = ch.Tag as IColumn<T>;
                if (col == null)
                {
                    continue;
                }
                string text;
                try
                {
                    text = obj != null ? col.GetString(obj) : string.Empty;
                }
                catch(Exception e)
                {
                    // A column that fails to format shows its exception message as the cell text.
                    text = e.Message;
                }
                CheckColumnWidth(ch, text, CachedFont);
                // The first column reuses the subitem that ListViewItem always creates. Every
                // later column appends a new one, so the subitem count follows the headers in
                // order.
                var subItem = ch.Index == 0 ? item.SubItems[0] : item.SubItems.Add(text);
                subItem.Text = text;
                subItem.Tag = col;
                try
                {
                    if (_CustomColor == CustomColor.Fore)
                    {
                        subItem.ForeColor = GetColor(col.GetColor(obj), defColor);
                        if (subItem.ForeColor != defColor)
                        {
                            item.UseItemStyleForSubItems = false;
                        }
                    }
                    else if (_CustomColor == CustomColor.Back)
                    {
                        subItem.BackColor = GetColor(col.GetColor(obj), defColor);
                        if (subItem.BackColor != defColor)
                        {
                            item.UseItemStyleForSubItems = false;
                        }
                    }
                    else if (_CustomColor == CustomColor.BackAndFore)
                    {
                        subItem.ForeColor = GetColor(col.GetColor(obj), defColor);
                        subItem.BackColor = GetColor(col.GetBackColor(obj), defBackColor);
                        if (subItem.ForeColor != defColor || subItem.BackColor != defBackColor)
                        {
                            item.UseItemStyleForSubItems = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    subItem.BackColor = SystemColors.Window;
                    subItem.ForeColor = Color.Red;
                    item.UseItemStyleForSubItems = false;
                    subItem.Text += " " + e.Message;
                }
            }
            return item;
        }

        /// <summary>
        /// Queues a width request instead of resizing directly; UpdateWidths applies it on the next
        /// timer tick. The first column gets 18 extra pixels when checkboxes are shown, and each
        /// request adds 5 pixels of padding.
        /// </summary>
        protected void CheckColumnWidth(ColumnHeader ch, string text, Font font)
        {
            if (!IsHandleCreated || !AutoColumnWidth || ch.Index < 0)
            {
                return;
            }
            var width = MeasureColumnWidth(ch, text, font) + (CheckBoxes && ch.Index == 0 ? EmptyColumnWidth : 0);
            ColumnResizer.Instance.Enqueue(new ColumnResizer.Request(_widths, ch.Index, text, width + ColumnHorizontalPadding, font, ch.Width));
        }

        /// <summary>
        /// The base returns 0, so only derived views that measure text produce useful widths.
        /// </summary>
        protected virtual int MeasureColumnWidth(ColumnHeader header, string text, Font font)
        {
            return 0;
        }

        /// <summary>
        /// Applies queued widths by column index. Indices no longer in range, percentage columns
        /// and widths of 18 or less are skipped. Percentage columns are then laid out again over
        /// the current client width.
        /// </summary>
        public virtual void UpdateWidths()
        {
            var widths = _widths.Flush();
            if (widths == null)
            {
                return;
            }
            foreach (var width in widths)
            {
                if (width.Key >= Columns.Count || width.Key < 0)
                {
                    continue;
                }
                var ch = Columns[width.Key];
                var col = ch.Tag as IColumn<T>;
                if (col != null && col.WidthPercent != 0)
                {
                    continue;
                }
                if (width.Value > EmptyColumnWidth)
                {
                    ch.Width = width.Value;
                }
            }
            if (_isColumnsStretched)
            {
                RecalcStretchedHeader(ClientSize.Width);
            }
        }

        /// <summary>
        /// A null argument copies every header width into its state, matching by header Name, which
        /// GetColumnHeader sets to the column title. Otherwise only the changed column's width is
        /// stored.
        /// </summary>
        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            if (e == null)
            {
                foreach (ColumnHeader ch in Columns)
                {
                    var state = ColumnStates.FirstOrDefault(s => s.Title == ch.Name);
                    if (state != null)
                    {
                        state.Width = ch.Width;
                    }
                }
            }
            else
            {
                base.OnColumnWidthChanged(e);
                if (e.ColumnIndex < Columns.Count)
                {
                    var state = ColumnStates.FirstOrDefault(s => s.Title == Columns[e.ColumnIndex].Name);
                    if (state != null)
                    {
                        state.Width = Columns[e.ColumnIndex].Width;
                    }
                }
            }
        }

        protected virtual void OnItemClicked(T obj)
        {
            ItemClicked?.Invoke(obj);
        }

        /// <summary>
        /// After every mouse click, ItemClicked is raised with the first selected object, if there
        /// is one.
        /// </summary>
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (SelectedObject != null)
            {
                OnItemClicked(SelectedObject);
            }
        }

        /// <summary>
        /// With AutoColumnWidth, the header starts at 18 pixels and is widened later. Otherwise it
        /// uses the stored width, or the title's width plus 12 when none is stored.
        /// </summary>
        protected virtual ColumnHeader GetColumnHeader(IColumn<T> col, ColumnState state)
        {

            return new ColumnHeader
                   {
                       Text = col.LocalizedTitle,
                       Name = ((IFieldWrapper<T>) col).Title,
                       TextAlign = col.Align,
                       Tag = col,
                       // -1 (size to the items) can't be measured in a virtual list under Mono: the header text's width stands for it
                       Width = AutoColumnWidth ? EmptyColumnWidth : state.Width > 0 ? state.Width : TextRenderer.MeasureText(col.LocalizedTitle ?? string.Empty, Font).Width + 12
                   };
        }

        /// <summary>
        /// Reads the first selected index. Null is returned when nothing is selected or the index
        /// is past RenderList.
        /// </summary>
        [Browsable(false)]
        public virtual T SelectedObject
        {
            get
            {
                if (SelectedIndices.Count <= 0 || SelectedIndices[0] >= RenderList.Count)
                {
                    return default(T);
                }
                return RenderList[SelectedIndices[0]];
            }

            // Setting an object not in RenderList, including null, just clears the selection. A
            // found object is selected, focused and scrolled into view.
            set
            {
                var index = RenderList.IndexOf(value);
                if (index > -1)
                {
                    Items.SyncExtList();
                }
                SelectedIndices.Clear();
                if (index > -1)
                {
                    Items[index].Selected = true;
                    Items[index].Focused = true;
                    Items[index].EnsureVisible();
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public virtual int FocusedIndex
        {
            get
            {
                return FocusedItem?.Index ?? -1;
            }

            // Indices outside RenderList are ignored. A valid one is added to the selection rather
            // than replacing it.
            set
            {
                if (value >= 0 && value < RenderList.Count)
                {
                    Items[value].Selected = true;
                    Items[value].Focused = true;
                }
            }
        }

        private readonly Timer _timer;

        private readonly ColumnResizer.ColumnWidthHolder _widths;

        /// <summary>
        /// Chooses which colours from the ExtView columns CreateItem applies. Changing the property
        /// refreshes the rows.
        /// </summary>
        protected CustomColor _CustomColor = CustomColor.Fore;

        [Category("Appearance"), DefaultValue(typeof(CustomColor), "Fore")]
        public CustomColor CustomColor
        {
            get => _CustomColor;

            set
            {
                _CustomColor = value;
                RefreshList();
            }
        }

        /// <summary>
        /// Timestamp used by the timer to limit CheckSuspendState calls, plus the hidden flag that
        /// CheckSuspendState maintains.
        /// </summary>
        private DateTime _lastCheckSuspendState;
        private bool _isHidden;
        /// <summary>
        /// True when at least one visible column has a percentage width. Resizing and UpdateWidths
        /// use it to decide whether to lay out stretched columns.
        /// </summary>
        private bool _isColumnsStretched;

        bool _autoColumnWidth = true;

        [Category("Behavior"), DefaultValue(true)]
        public bool AutoColumnWidth
        {
            // Turning auto width on refreshes the rows so that CreateItem queues new widths.
            // Turning it off keeps the current widths.
            get => _autoColumnWidth;
            set
            {
                _autoColumnWidth = value;
                if (_autoColumnWidth)
                {
                    RefreshList();
                }
            }
        }

        public bool ChangeAutoColumnWidthSupported => true;


        [Category("Behavior"), DefaultValue(false)]
        public bool AllowColumnAutoShrink { get; set; }

        [Category("Behavior"), DefaultValue(true)]
        public bool AllowCustomSort { get; set; }

        [Category("Behavior"), DefaultValue(true)]
        public bool AllowFilter { get; set; }

        [Category("Behavior"), DefaultValue(true)]
        public bool AllowAutoFilter { get; set; }

        #endregion

        /// <summary>
        /// _lastObject is recorded even during a refresh, so RefreshList can restore the focus
        /// later.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            _lastObject = SelectedObject;
            if (!_inRefresh)
            {
                base.OnSelectedIndexChanged(e);
            }
        }

        protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
        {
            if (!_inRefresh)
            {
                base.OnItemSelectionChanged(e);
                SelectedObjectChanged?.Invoke(SelectedObject);
            }
        }

        /// <summary>
        /// Called by SelectedObjectsImpl with null event args.
        /// </summary>
        internal void RaiseOnSelectedObjectsChanged()
        {
            SelectedObjectsChanged?.Invoke(this, null);
        }

        private bool _inRefresh;

        private int _misses;

        /// <summary>
        /// A nesting counter. Each BeginUpdate clears _changed, and while the counter is above zero
        /// ViewListChanged only sets _changed. This does not call the base ListView.BeginUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            _updateLock++;
            _changed = false;
        }

        /// <summary>
        /// When the outermost EndUpdate runs and a change was recorded in the meantime, one full
        /// refresh is done.
        /// </summary>
        public void EndUpdate()
        {
            if (--_updateLock <= 0 && _changed)
            {
                RefreshList();
            }
        }

        /// <summary>
        /// Last object reported as selected. RefreshList uses it to restore the selection and
        /// focus.
        /// </summary>
        private T _lastObject;
        private int _updateLock;

        public bool Updating => _updateLock > 0;

        protected bool _changed;
        /// <summary>
        /// Client width last laid out while shrinking or growing. OnClientSizeChanged compares
        /// against it so that percentage columns are relaid only when the control grows past it.
        /// </summary>
        private int _resizedToWidth;

        /// <summary>
        /// Does nothing if the user cancels the all-or-selected prompt.
        /// </summary>
        public void ExportToCsvFile() => 
            GetExportList().IfSome(ExportToCSV);

        public void ExportToCsvClipboard() =>
            GetExportList().IfSome(
                list =>
                {
                    // The same text is put on the clipboard twice: as plain text and as a UTF-8
                    // CSV stream, so that both text editors and spreadsheet programs can paste it.
                    var writer = new StringWriter();
                    ExportToCSV(writer, list);
                    var obj = new DataObject();
                    var str = writer.ToString();
                    obj.SetData(DataFormats.StringFormat, str);
                    var ms = new MemoryStream(Encoding.UTF8.GetBytes(str));
                    obj.SetData(DataFormats.CommaSeparatedValue, ms);
                    try
                    {
                        // Copies the data so it stays on the clipboard after the application
                        // exits, retrying up to 50 times with 20 ms between tries while another
                        // process holds the clipboard.
                        Clipboard.SetDataObject(obj, true, 50, 20);
                    }
                    catch
                    {
                        MessageDialog.AlertLocalized(this.FindForm(), "Copy to clipboard failed, try again later");
                    }
                });

        /// <summary>
        /// With no selection, all of List is exported without asking. With a selection, Yes exports
        /// all, No exports only the selected objects, and Cancel exports nothing. "All" means List,
        /// not RenderList.
        /// </summary>
        private Option<IEnumerable<T>> GetExportList()
        {
            if (SelectedIndices.Count > 0)
            {
                DialogResult dlgResult = MessageBox.Show("Do you want to export all items?\n(Yes - all items, No - selected item only)".Localize(),
                                                         "Export".Localize(), MessageBoxButtons.YesNoCancel);
                if (dlgResult == DialogResult.Cancel)
                {
                    return Option<IEnumerable<T>>.None;
                }
                if (dlgResult == DialogResult.No)
                {
                    return Prelude.Optional<IEnumerable<T>>(SelectedObjects);
                }
            }
            return Option<IEnumerable<T>>.Some(List);
        }

        private void ExportToCSV(IEnumerable<T> collection)
        {
            // Replaces characters that a file name cannot contain: '|' becomes 'I', '.' becomes
            // '_', and the rest become spaces. For example "A/B.c" becomes "A B_c".
            string FormatFilename(string s) {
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
            // The suggested name is the header text of the nearest BasePanel, or else the title of
            // the nearest Form, or an empty string.
            string GetFilename() {
                for (Control c = Parent; c != null; c = c.Parent) {
                    if (c is BasePanel panel) {
                        return panel.HeaderText;
                    }
                    if (c is Form form) {
                        return form.Text;
                    }
                }
                return "";
            }
            using (var dlg = new SaveFileDialog {
                                                    FileName = FormatFilename(GetFilename()),
                                                    Filter = "CSV files|*.csv|All files|*.*".Localize()
                                                }) {
                if (dlg.ShowDialog() != DialogResult.OK) {
                    return;
                }
                StreamWriter sw = null;
                // If the file cannot be opened, the user is alerted and nothing is written.
                try {
                    sw = new StreamWriter(dlg.FileName);
                }
                catch (Exception error) {
                    MessageDialog.AlertLocalized(this.FindForm(), "Cannot access file: {0}", error.Message);
                }
                if (sw == null) {
                    return;
                }
                try {
                    ExportToCSV(sw, collection);
                }
                finally {
                    sw.Close();
                }
            }
        }

        //
        // Выводим данные об отфильтрованных колонках в CSV
        private void ExportToCSV(TextWriter writer, IEnumerable<T> collection)
        { 
            // `wrote` is true only before the first header cell, so separators are written between
            // cells but not before the first one.
            var wrote = true;
            // Uses the current culture's list separator, for example ';' in cultures that use a
            // comma as the decimal mark. QuoteCSV is given the same separator.
            var separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            // Header cells follow the stored state order and only visible states whose title
            // exists in the view. The same filter is used for the row cells below, so the columns
            // line up.
            foreach (var state in ColumnStates.Where(state => state.Visible).Where(state => ColumnView[state.Title] != null)) {
                if (!wrote) {
                    writer.Write(separator);
                }
                else wrote = false;
                writer.Write(state.Title.QuoteCSV(separator));
            }
            if (CheckBoxes) {
                writer.Write("{0}{1}", separator, "Checked");
            }
            writer.WriteLine();
            // Null objects are skipped, and each remaining object writes its formatted value for
            // each exported column.
            foreach (var item in collection.Where(item => item != null)) {
                var w = true;
                foreach (var column in ColumnStates.Where(state => state.Visible).Select(state => ColumnView[state.Title]).Where(column => column != null)) {
                    if (!w) {
                        writer.Write(separator);
                    }
                    else w = false;
                    writer.Write("{0}", column.GetString(item).QuoteCSV(separator));
                }
                writer.WriteLine();
            }
        }

        /// <summary>
        /// Turns the display positions, counted among visible columns only, into positions in the
        /// full state list. Example: states A (visible), B (hidden), C (visible), D (visible);
        /// moving display 0 to 2 moves state 0 to state 3.
        /// </summary>
        protected override void OnColumnReordered(ColumnReorderedEventArgs e)
        {
            var indexOld = 0;
            var indexNew = 0;
            var visibleCounter = -1;
            for (var i = 0; i < ColumnStates.Count; i++) {
                if (ColumnStates[i].Visible) {
                    visibleCounter++;
                    if (e.OldDisplayIndex == visibleCounter) {
                        indexOld = i;
                    }
                    if (e.NewDisplayIndex == visibleCounter) {
                        indexNew = i;
                    }
                }
            }
            _ColumnStates.MoveColumnState(indexOld, indexNew);
        }

        #region IO trouble

        /// <summary>
        /// Size changes are intercepted before they happen so that percentage columns can shrink
        /// ahead of the control, which keeps the new size from opening a horizontal scrollbar.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_WINDOWPOSCHANGING)
            {
                HandleWindowPosChanging(ref m);
                base.WndProc(ref m);
                return;
            }
            base.WndProc(ref m);
        }

        protected virtual void OnBeforeResize(Size newSize)
        {
            // Only shrinking is handled here. The new client width is the current one minus the
            // loss in outer width. Example: Width 600 to 500 with ClientSize 596 gives 496.
            if (_isColumnsStretched && newSize.Width < Width) // Resizing down
            {
                var diff = Width - newSize.Width;
                var newWidth = ClientSize.Width - diff;
                RecalcStretchedHeader(newWidth);
                _resizedToWidth = newWidth;
            }
        }

        #endregion

        /// <summary>
        /// WINDOWPOS carries the proposed size. When SWP_NOSIZE is set, only the position changes,
        /// so there is no resize to handle.
        /// </summary>
        private void HandleWindowPosChanging(ref Message m)
        {
            var windowPosition = (WINDOWPOS)m.GetLParam(typeof(WINDOWPOS));
            if (((uint)windowPosition.flags & (uint)SWP_NOSIZE) == 0)
            {
                OnBeforeResize(new Size(windowPosition.cx, windowPosition.cy));
            }
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            if (_isColumnsStretched)
            {
                if (ClientSize.Width > _resizedToWidth) // Resizing up. Resizing down - see OnBeforeResize()
                {
                    RecalcStretchedHeader(ClientSize.Width);
                    _resizedToWidth = ClientSize.Width;
                }
            }
        }

        /// <summary>
        /// Gives each percentage column its share of the width left after the scrollbar and the
        /// fixed columns. Example: 500 - 17 scrollbar = 483, fixed columns 183, so 300 is left and
        /// a 50% column gets 150. A negative remainder is clamped to 0.
        /// </summary>
        private void RecalcStretchedHeader(int newWidth)
        {
            var gotStretched = false;
            int sumOfNotStretched = 0;
            foreach (ColumnHeader ch in Columns)
            {
                var c = ch.Tag as IColumn<T>;
                if (c == null)
                {
                    continue;
                }
                if (c.WidthPercent > 0)
                {
                    gotStretched = true;
                }
                else
                {
                    sumOfNotStretched += ch.Width;
                }
            }
            if (gotStretched)
            {
                newWidth -= SystemInformation.VerticalScrollBarWidth;
                foreach (ColumnHeader ch in Columns)
                {
                    var c = ch.Tag as IColumn<T>;
                    if (c == null)
                    {
                        continue;
                    }
                    int newWid = Math.Max(0, (newWidth - sumOfNotStretched) * c.WidthPercent / 100);
                    if (c.WidthPercent > 0)
                    {
                        ch.Width = newWid;
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing in single-select mode. Otherwise it replaces the selection with every
        /// object in RenderList, one at a time through SelectedObjects.
        /// </summary>
        public void SelectAll()
        {
            if (MultiSelect)
            {
                SelectedObjects.Clear();
                foreach (T item in RenderList)
                {
                    SelectedObjects.Add(item);
                }
            }
        }

        #region Nested type: ListViewItemCollection

        /// <summary>
        /// Read-only view over the base item collection. Every change method throws
        /// NotSupportedException. Reads through the indexer first catch the virtual size up with
        /// the owner's list.
        /// </summary>
        public class ListViewItemCollection : IList<ListViewItem>
        {
            private readonly BaseExtListView<T, TList> _owner;
            private readonly ListView.ListViewItemCollection _innerList;

            public ListViewItemCollection(BaseExtListView<T, TList> owner, ListView.ListViewItemCollection innerList)
            {
                _owner = owner;
                _innerList = innerList;
            }

            #region IList<ListViewItem> Members

            public int IndexOf(ListViewItem item) => _innerList.IndexOf(item);

            public void Insert(int index, ListViewItem item) => throw new NotSupportedException();

            public void RemoveAt(int index) => throw new NotSupportedException();

            /// <summary>
            /// Syncs only when the index lies past the current virtual size, so in-range reads cost
            /// no check against the list.
            /// </summary>
            internal void SyncExtList(int index)
            {
                if (index >= _innerList.Count)
                {
                    SyncExtList();
                }
            }

            internal void SyncExtList()
            {
                // If RenderList has grown past the virtual size, a full RefreshList is run; it may
                // raise the virtual size before the read continues.
                if (!_owner.IsDisposed && _innerList.Count < _owner.RenderList.Count)
                {
                    _owner.RefreshList();
                }
            }
            public ListViewItem this[int index]
            {
                get
                {
                    SyncExtList(index);
                    return _innerList[index];
                }

                set => throw new NotSupportedException();
            }

            #endregion

            #region ICollection<ListViewItem> Members

            public void Add(ListViewItem item) => throw new NotSupportedException();

            public void Clear() => throw new NotSupportedException();

            public bool Contains(ListViewItem item) => _innerList.Contains(item);

            public void CopyTo(ListViewItem[] array, int arrayIndex)
            {
                _innerList.CopyTo(array, arrayIndex);
            }

            public int Count => _innerList.Count;

            public bool IsReadOnly => true;

            public bool Remove(ListViewItem item) => throw new NotSupportedException();

            #endregion

            #region IEnumerable<ListViewItem> Members

            /// <summary>
            /// Enumerating the non-generic base collection yields objects, so they are re-yielded
            /// typed as ListViewItem for the generic enumerator.
            /// </summary>
            private IEnumerable<ListViewItem> FakeEnumerator()
            {
                foreach (ListViewItem item in _innerList)
                {
                    yield return item;
                }
            }

            public IEnumerator<ListViewItem> GetEnumerator() => FakeEnumerator().GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => _innerList.GetEnumerator();

            #endregion
        }

        #endregion

        #region Nested type: SelectedObjectsImpl

        /// <summary>
        /// Keeps the selected objects in step with the selected indices. Index change events
        /// trigger a rebuild. Add, Clear and Remove change the indices directly and set _changing
        /// so that the events they cause do not start a rebuild in the middle.
        /// </summary>
        private class SelectedObjectsImpl : ICollection<T>
        {
            private readonly BaseExtListView<T, TList> _listView;
            /// <summary>
            /// Keyed by the default column's comparer, so two objects it calls equal share one
            /// entry. Each value is the object's row index at the time it was added.
            /// </summary>
            private readonly SortedList<T, int> _objects;

            public SelectedObjectsImpl(BaseExtListView<T, TList> listView)
            {
                _listView = listView;
                _listView.SelectedIndexChanged += m_ListView_SelectedIndexChanged;
                _listView.VirtualItemsSelectionRangeChanged += m_ListView_VirtualItemsSelectionRangeChanged;
                _objects = new SortedList<T, int>(listView.ColumnView.DefaultColumn.Style.Comparer);
            }

            private BaseExtList<T> List => _listView.RenderList;

            private void m_ListView_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
            {
                // Range events with nothing selected are ignored. A range that clears the
                // selection is caught through SelectedIndexChanged instead.
                if (_listView.SelectedIndices.Count > 0)
                {
                    Reload();
                }
            }

            private void m_ListView_SelectedIndexChanged(object sender, EventArgs e)
            {
                Reload();
            }

            /// <summary>
            /// Rebuilds from the selected indices, skipping indices past the list and null objects,
            /// then raises SelectedObjectsChanged.
            /// </summary>
            private void Reload()
            {
                if (_changing)
                {
                    return;
                }
                _objects.Clear();
                foreach (int i in _listView.SelectedIndices)
                {
                    if (List.Count > i)
                    {
                        T val = List[i];
                        if (val != null)
                        {
                            _objects[val] = i;
                        }
                    }
                }
                _listView.RaiseOnSelectedObjectsChanged();
            }

            private bool _changing;

            #region ICollection<T> Members

            /// <summary>
            /// Null objects and objects not in RenderList are ignored. Otherwise the row at the
            /// object's current index is selected and the entry is stored under _changing.
            /// </summary>
            public void Add(T item)
            {
                if (item == null)
                {
                    return;
                }
                int idx = List.IndexOf(item);
                if (idx < 0)
                {
                    return;
                }
                _changing = true;
                try
                {
                    _listView.SelectedIndices.Add(idx);
                    _objects[item] = idx;
                }
                finally
                {
                    _changing = false;
                }
            }

            /// <summary>
            /// The native selection is cleared only when it is non-empty, which avoids an extra
            /// clear call when nothing is selected.
            /// </summary>
            public void Clear()
            {
                _changing = true;
                try
                {
                    if (_listView.SelectedIndices.Count > 0)
                    {
                        _listView.SelectedIndices.Clear();
                    }
                    _objects.Clear();
                }
                finally
                {
                    _changing = false;
                }
            }

            public bool Contains(T item) => _objects.ContainsKey(item);

            public void CopyTo(T[] array, int arrayIndex)
            {
                _objects.Keys.CopyTo(array, arrayIndex);
            }

            public int Count => _objects.Count;

            public bool IsReadOnly => false;

            /// <summary>
            /// The entry is always removed if present. True is returned only when the stored index
            /// was still selected and has been deselected.
            /// </summary>
            public bool Remove(T item)
            {
                if (!_objects.ContainsKey(item))
                {
                    return false;
                }
                int idx = _objects[item];
                _objects.Remove(item);
                if (_listView.SelectedIndices.Contains(idx))
                {
                    _listView.SelectedIndices.Remove(idx);
                    return true;
                }
                return false;
            }

            #endregion

            #region IEnumerable<T> Members

            public IEnumerator<T> GetEnumerator() => _objects.Keys.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

            #endregion
        }

        #endregion
    }
}
