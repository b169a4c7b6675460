/*
 * An editable list view that can transpose itself. When ColumnsAsRows is set, each list object
 * becomes a header column and each visible field becomes a virtual row. Column 0 holds the field
 * titles, and the first visible field's values become the object headers' text. Cells are
 * owner-drawn, and selection lives in a public SelectionList<int> of object indices rather than in
 * the native selection. In normal mode, SyncIndices and SelectedIndices_ListChanged keep the two
 * selections mirrored. RefreshList in transposed mode is throttled by a one-second timer.
 * SelectedObjectsCollection turns the index selection into a collection of objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Domain.Common.Logging;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.ListEventActions;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.WinForms.ExtListView
{
    public class InversedExtListView<T, TList, TView> : EditableListView<T, TList, TView>
        where T : class
        where TList : BaseExtList<T>, new()
        where TView : ExtView<T>, new()
    {
        // Mono's ListView paints its rows from a child control, whose WM_PAINT never reaches the list view: there each owner draw is a paint
        internal static readonly bool PaintsInChild = Type.GetType("Mono.Runtime") != null;
        /// <summary>
        /// OnDrawSubItem paints only while this is true. WndProc sets it around WM_PAINT, and the
        /// PaintsInChild start value keeps it true on Mono.
        /// </summary>
        protected bool IsInWmPaintMsg = PaintsInChild;
        /// <summary>
        /// When true, UpdateColumnHeader reassigns header text even when it has not changed.
        /// </summary>
        protected bool HeaderRedrawing;
        /// <summary>
        /// Hides the base SelectedIndices. In transposed mode it holds indices into List, one per
        /// selected object column. Its ListChanged event drives repainting and mirroring to the
        /// native selection.
        /// </summary>
        public readonly SelectionList<int> SelectedIndices = new SelectionList<int>();
        private readonly Brush _selItemBrush;

        /// <summary>
        /// One-shot throttle. A transposed refresh starts it, and refresh requests made while it
        /// runs only set _needRefresh and are carried out on the tick.
        /// </summary>
        private readonly Timer _refreshListTimer;
        private bool _needRefresh;

        private bool _columnsAsRows;
        /// <summary>
        /// Accessible, visible columns in ColumnStates order. Entry 0 supplies the header texts,
        /// and entries 1 onward become rows 0 onward.
        /// </summary>
        private readonly List<IColumn<T>> _visibleColumns = new List<IColumn<T>>();
        /// <summary>
        /// Set while SyncIndices copies the native selection, so the change handler does not push
        /// those changes back.
        /// </summary>
        private bool _isSyncIndices;

        public InversedExtListView() : base()
        {
            _selItemBrush = new SolidBrush(SystemColors.MenuHighlight);
            SelectedIndices.ListChanged += SelectedIndices_ListChanged;
            _refreshListTimer = new Timer
            {
                Interval = 1000
            };
            _refreshListTimer.Tick += _refreshListTimer_Tick;
            DoubleBuffered = true;
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed check keeps a second Dispose call from disposing the timer and brush
            // again.
            if (!IsDisposed)
            {
                _refreshListTimer?.Dispose();
                _selItemBrush?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// In transposed mode a cell's sub-item Tag is its object header, and header.Index - 1 is
        /// the object's List index. Example: a cell under header 3 replaces the selection with
        /// index 2. The title column has no such Tag, so clicking it leaves the selection alone.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (ColumnsAsRows)
            {
                var info = HitTest(e.X, e.Y);
                var header = info.SubItem?.Tag as ColumnHeader;
                if (header != null)
                {
                    SelectedIndices.Clear();
                    SelectedIndices.Add(header.Index - 1);
                }
            }
            base.OnMouseDown(e);
        }

        protected override ICollection<T> CreateSelectedObjectsCollection()
        {
            return new SelectedObjectsCollection(this);
        }

        /// <summary>
        /// Hides the base member and always throws; selection is read through SelectedObjects
        /// instead.
        /// </summary>
        public new ListBox.SelectedObjectCollection SelectedItems
        {
            get { throw new NotImplementedException("Does not supported, use SelectedObjects instead"); }
        }

        /// <summary>
        /// Right and Left move the focus by one object, and marking the event handled keeps the
        /// native control from acting on those keys. KeyData includes modifiers, so Shift+Right is
        /// not matched. Nothing is intercepted while the list is empty.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (List.Count > 0)
            {
                e.Handled = true;
                if (e.KeyData == System.Windows.Forms.Keys.Right) // Right
                {
                    FocusedIndex++;
                }
                else if (e.KeyData == System.Windows.Forms.Keys.Left) // Left
                {
                    FocusedIndex--;
                }
                else
                {
                    e.Handled = false;
                }
            }
            base.OnKeyDown(e);
        }

        public override int FocusedIndex
        {
            get
            {
                if (!ColumnsAsRows)
                {
                    return base.FocusedIndex;
                }
                // The last selected index, or -1 with no selection.
                return SelectedIndices.Count > 0 ? SelectedIndices[SelectedIndices.Count - 1] : -1;
            }
            set
            {
                if (ColumnsAsRows)
                {
                    // Out-of-range values are ignored. An in-range value replaces the whole
                    // selection with that single index. Example: selection [2] plus Right sets 3,
                    // if RenderList has more than 3 objects.
                    if (value >= 0 && value < RenderList.Count)
                    {
                        SelectedIndices.Clear();
                        SelectedIndices.Add(value);
                    }
                }
                else
                {
                    base.FocusedIndex = value;
                }
            }
        }

        /// <summary>
        /// Transposed cells are painted by hand. Alignment comes from the row's field, which is
        /// stored in the item's Tag, while the title column is left-aligned. A cell in column k
        /// &gt; 0 is highlighted with white text when k - 1 is selected. Otherwise it gets the
        /// default background and the sub-item's colour, falling back to the control's ForeColor.
        /// NoPrefix shows &amp; literally.
        /// </summary>
        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
        {
            // Draw requests outside WM_PAINT are dropped, except on Mono where the flag stays
            // true.
            if (!IsInWmPaintMsg)
            {
                return;
            }
            if (ColumnsAsRows)
            {
                HorizontalAlignment alignment;
                var actualColumn = e.Header.Index > 0 ? (e.Item.Tag as IColumn<T>) : null;
                alignment = actualColumn != null
                                ? actualColumn.Align
                                : HorizontalAlignment.Left;
                var flags = alignment == HorizontalAlignment.Center 
                    ? TextFormatFlags.HorizontalCenter 
                    : (alignment == HorizontalAlignment.Left 
                        ? TextFormatFlags.Left 
                        : TextFormatFlags.Right);
                flags |= TextFormatFlags.WordEllipsis;
                flags |= TextFormatFlags.NoPrefix;
                flags |= TextFormatFlags.VerticalCenter;
                Color foreColor;
                if (e.ColumnIndex > 0 && SelectedIndices.Contains(e.Header.Index - 1))
                {
                    e.Graphics.FillRectangle(_selItemBrush, e.Bounds);
                    foreColor = Color.White;
                }
                else
                {
                    e.DrawBackground();
                    foreColor = e.SubItem.ForeColor == Color.Empty
                                    ? ForeColor
                                    : e.SubItem.ForeColor;
                }
                TextRenderer.DrawText(e.Graphics, e.SubItem.Text, Font, e.Bounds, foreColor, flags);

            }
            else
            {
                e.DrawDefault = true;
                base.OnDrawSubItem(e);
            }
        }

        protected override void WndProc(ref Message m)
        {
            const int WM_PAINT = 15;
            if (m.Msg == WM_PAINT)
            {
                IsInWmPaintMsg = true;
                base.WndProc(ref m);
                // The flag is restored to PaintsInChild rather than to false, so on Mono it stays
                // set.
                IsInWmPaintMsg = PaintsInChild;
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// In transposed mode the header under the point identifies the object. It returns null for
        /// the title column, for headers beyond List.Count, or when no cell is hit.
        /// </summary>
        public T GetObjectAt(Int32 x, Int32 y)
        {
            if (ColumnsAsRows)
            {
                var header = HitTest(x, y).SubItem?.Tag as ColumnHeader;
                if (header == null)
                {
                    return null;
                }
                if (header.Index - 1 >= List.Count)
                {
                    return null;
                }
                return List[header.Index - 1];
            }
            return GetItemAt(x, y)?.Tag as T;
        }

        /// <summary>
        /// Objects not found in List are ignored.
        /// </summary>
        public void EnsureVisible(T item)
        {
            var index = List.IndexOf(item);
            if (index >= 0)
            {
                EnsureVisible(index);
            }
        }
        /// <summary>
        /// Does nothing in transposed mode, where objects are columns and no row needs to be
        /// scrolled into view.
        /// </summary>
        public new void EnsureVisible(int index)
        {
            if (!ColumnsAsRows)
            {
                base.EnsureVisible(index);
            }
        }

        /// <summary>
        /// In transposed mode, recomputes the fields, sets the title header (index -1 maps to
        /// column 0) and rebuilds the object columns through RefreshList.
        /// </summary>
        protected override void ResetColumns()
        {
            if (ColumnsAsRows)
            {
                UpdateVisibleColumns();
                UpdateColumnHeader(-1);
                RefreshList();
            }
            else
            {
                base.ResetColumns();
            }
        }

        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e)
        {
            // Headers are drawn natively even while OwnerDraw is on for transposed cells.
            e.DrawDefault = true;
            base.OnDrawColumnHeader(e);
        }

        /// <summary>
        /// In transposed mode, a changed object that already has a header gets its header text
        /// refreshed, cached item 1 dropped and all rows redrawn. During an update only _changed is
        /// set. The base handler runs afterwards in every case.
        /// </summary>
        protected override void ViewListChanged(BaseExtList<T> sender, ListEventArgs<T> args)
        {
            if (args.ActionType == ListActionType.Change && ColumnsAsRows)
            {
                if (!Updating)
                {
                    if (args.Index < Columns.Count - 1)
                    {
                        RemoveCacheItem(1);
                        UpdateColumnHeader(args.Index);
                        RedrawItems();
                    }
                }
                else
                {
                    _changed = true;
                }
            }
            base.ViewListChanged(sender, args);
        }

        /// <summary>
        /// Guards the empty case, where the range 0..-1 would be invalid.
        /// </summary>
        private void RedrawItems()
        {
            if (VirtualListSize > 0)
            {
                RedrawItems(0, VirtualListSize - 1, true);
            }
        }

        /// <summary>
        /// In transposed mode, starts with a single empty title column. The object columns are
        /// added later by RefreshList.
        /// </summary>
        protected override void CreateColumns()
        {
            if (ColumnsAsRows)
            {
                UpdateVisibleColumns();
                Columns.Clear();
                Columns.Add("");
                UpdateColumnHeader(-1);
            }
            else
            {
                base.CreateColumns();
            }
        }

        /// <summary>
        /// Fields are matched to ColumnStates by title, and missing, inaccessible or hidden ones
        /// are skipped. The row count is one less than the field count because the first field goes
        /// into the headers. Example: 4 fields give 3 rows, and 0 fields give 0 rather than -1.
        /// </summary>
        private void UpdateVisibleColumns()
        {
            _visibleColumns.Clear();
            foreach (ColumnState columnState in ColumnStates)
            {
                var column = _columnView[columnState.Title];
                if (column != null && column.Accessible && columnState.Visible)
                {
                    _visibleColumns.Add(column);
                }
            }
            VirtualListSize = Math.Max(0, _visibleColumns.Count - 1);
        }

        /// <summary>
        /// New object columns start centred and 18 px wide.
        /// </summary>
        private ColumnHeader GetTextColumnHeader(String title)
        {
            return new ColumnHeader
            {
                Text = title,
                TextAlign = HorizontalAlignment.Center,
                Width = 18
            };
        }

        public virtual bool ColumnsAsRows
        {
            get
            {
                return _columnsAsRows;
            }
            // OwnerDraw follows the mode, and ResetView rebuilds the control for it.
            set
            {
                _columnsAsRows = value;
                OwnerDraw = ColumnsAsRows;
                ResetView();
            }
        }

        /// <summary>
        /// Stops the timer first so the RefreshList it calls runs immediately and restarts it.
        /// </summary>
        private void _refreshListTimer_Tick(object sender, EventArgs e)
        {
            _refreshListTimer.Stop();
            if (_needRefresh)
            {
                RefreshList();
            }
        }

        /// <summary>
        /// Transposed refresh. It drops selections past the end of List, then throttles, then makes
        /// the header count equal List.Count + 1. Example: 5 objects with 3 object headers adds 2,
        /// and 2 objects removes the last header. Finally it refreshes every header text, clears
        /// the item cache and redraws the rows.
        /// </summary>
        public override void RefreshList()
        {
            if (ColumnsAsRows)
            {
                RemoveUnneededSelection();

                if (_refreshListTimer.Enabled)
                {
                    _needRefresh = true;
                    return;
                }
                _needRefresh = false;
                _refreshListTimer.Start();

                Int32 deltaCount = List.Count - (Columns.Count - 1);
                if (deltaCount > 0)
                {
                    for (Int32 i = 0; i < deltaCount; i++)
                    {
                        Columns.Add(GetTextColumnHeader(""));
                    }
                }
                else if (deltaCount < 0)
                {
                    for (Int32 i = 0; i < -deltaCount; i++)
                    {
                        Columns.RemoveAt(Columns.Count - 1);
                    }
                }
                for (var i = 0; i < List.Count; i++)
                {
                    UpdateColumnHeader(i);
                }
                ClearCache(-1);
                RedrawItems();
            }
            else
            {
                base.RefreshList();
            }
        }

        private void RemoveUnneededSelection()
        {
            // Walks backwards so removals do not shift entries still to be checked. The i < Count
            // test re-checks the bound after each removal.
            for (int i = SelectedIndices.Count - 1; i >=0; i--)
            {
                if (i < SelectedIndices.Count && SelectedIndices[i] >= List.Count)
                {
                    SelectedIndices.Remove(SelectedIndices[i]);
                }
            }
        }

        /// <summary>
        /// Index -1 maps to the title header, which shows the first field's localized title and has
        /// a null Tag. Index i maps to Columns[i + 1], which shows the first field's value for
        /// List[i] and takes that object as its Tag. Headers with empty text are narrowed back to
        /// 18 px.
        /// </summary>
        private void UpdateColumnHeader(int index)
        {
            var header = Columns[index + 1];
            string text;
            T tag;
            if (_visibleColumns.Count > 0)
            {
                IColumn<T> firstColumn = _visibleColumns[0];
                if (index > -1)
                {
                    tag = List[index];
                    text = firstColumn.GetString(tag);
                }
                else
                {
                    text = firstColumn.LocalizedTitle;
                    tag = null;
                }
            }
            else
            {
                text = string.Empty;
                tag = null;
            }
            if (header.Text != text || HeaderRedrawing)
            {
                header.Text = text;
            }
            header.Tag = tag;
            if (string.IsNullOrEmpty(text) && header.Width > 18)
            {
                header.Width = 18;
            }
        }

        public int GetVisibleCount()
        {
            const UInt32 LVM_FIRST = 0x1000;
            const UInt32 LVM_GETCOUNTPERPAGE = LVM_FIRST + 40;

            // LVM_GETCOUNTPERPAGE returns how many rows fit fully in the visible area.
            return (int)Tools.SendMessage(Handle, LVM_GETCOUNTPERPAGE, 0u, 0u);
        }
        
        protected override int ItemsCount
        {
            get
            {
                if (!ColumnsAsRows)
                {
                    return base.ItemsCount;
                }
                // In transposed mode the row count is the number of fields after the first.
                return VirtualListSize;
            }
        }

        protected override ListViewItem CreateItem(int index)
        {
            if (!ColumnsAsRows)
            {
                return base.CreateItem(index);
            }
            return CreateReversedItem(index);
        }

        /// <summary>
        /// Row index i shows _visibleColumns[i + 1]. Its first cell is the field title, and the
        /// cell under header k is that field formatted for List[k - 1], tagged with the header so
        /// hit tests can resolve the object. Example: fields Name, Age, City and objects A, B give
        /// headers A.Name and B.Name, and row 0 reads Age, A.Age, B.Age. An out-of-range row
        /// recomputes the fields and returns null.
        /// </summary>
        private ListViewItem CreateReversedItem(Int32 index)
        {
            var result = new ListViewItem
            {
                UseItemStyleForSubItems = true
            };
            if (index + 1 >= _visibleColumns.Count)
            {
                UpdateVisibleColumns();
                return null;
            }
            IColumn<T> columnItem = _visibleColumns[index + 1];
            foreach (ColumnHeader colHeader in Columns)
            {
                ListViewItem.ListViewSubItem viewSubItem;
                string text;
                if (colHeader.Index == 0)
                {
                    viewSubItem = result.SubItems[0];
                    text = columnItem.LocalizedTitle;
                }
                else
                {
                    T listItem = default(T);
                    try
                    {
                        if (colHeader.Index - 1 < List.Count)
                        {
                            listItem = List[colHeader.Index - 1];
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLine(Severity.Error, $"{ex}{Environment.NewLine}ArgEx: {"colHeader"}.Index={colHeader.Index}; {"List"}.Count={List.Count}");
                    }
                    text = listItem != null ? columnItem.GetString(listItem) : string.Empty;
                    viewSubItem = result.SubItems.Add(text);
                    viewSubItem.Tag = colHeader;
                    viewSubItem.ForeColor = columnItem.GetColor(listItem);
                }
                viewSubItem.Text = text;
                CheckColumnWidth(colHeader, text, CachedFont);
            }
            result.Tag = columnItem;
            return result;
        }

        public override T SelectedObject
        {
            get
            {
                // A stale index past the end of List yields null rather than throwing.
                return SelectedIndices.Count > 0 && SelectedIndices[0] < List.Count
                    ? List[SelectedIndices[0]]
                    : null;
            }
            set
            {
                // Replaces the selection. An object not in List, including null, just clears it.
                var indexOf = List.IndexOf(value);
                SelectedIndices.Clear();
                if (indexOf > -1)
                {
                    SelectedIndices.Add(indexOf);
                    EnsureVisible(indexOf);
                }
            }
        }

        /// <summary>
        /// Ignores changes made by SyncIndices. It refreshes first when List.Count and Items.Count
        /// differ. In transposed mode it repaints and raises the base selection events directly,
        /// because the overrides below suppress them. Otherwise each Add, Remove or Clear is
        /// mirrored to the native selection, skipping changes with a negative Parameter.
        /// </summary>
        private void SelectedIndices_ListChanged(Object sender, SelectionList<int>.SelectionListChangedEventArgs e)
        {
            if (_isSyncIndices)
            {
                return;
            }
            if (List.Count != Items.Count)
            {
                RefreshList();
            }
            if (ColumnsAsRows)
            {
                Invalidate();
                base.OnItemSelectionChanged(null);
                base.OnSelectedIndexChanged(EventArgs.Empty);
            }
            else
            {
                if (e.Parameter > -1)
                {
                    if (e.Action == SelectionList<int>.SelectionListChangedEventArgs.ListChangeAction.Add)
                    {
                        base.SelectedIndices.Add(e.Parameter);
                    }
                    if (e.Action == SelectionList<int>.SelectionListChangedEventArgs.ListChangeAction.Clear)
                    {
                        base.SelectedIndices.Clear();
                    }
                    if (e.Action == SelectionList<int>.SelectionListChangedEventArgs.ListChangeAction.Remove)
                    {
                        base.SelectedIndices.Remove(e.Parameter);
                    }
                }
            }
        }

        /// <summary>
        /// In transposed mode native selection events are swallowed, since SelectedIndices owns the
        /// selection. In normal mode the native selection is copied first so handlers see current
        /// indices.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (!ColumnsAsRows)
            {
                SyncIndices();
                base.OnSelectedIndexChanged(e);
            }
        }

        protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
        {
            if (!ColumnsAsRows)
            {
                SyncIndices();
                base.OnItemSelectionChanged(e);
            }
        }

        protected override void OnVirtualItemsSelectionRangeChanged(ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
            if (!ColumnsAsRows)
            {
                SyncIndices();
                base.OnVirtualItemsSelectionRangeChanged(e);
            }
        }

        /// <summary>
        /// Rebuilds the selection list from the native one. The guard stops
        /// SelectedIndices_ListChanged from writing the copied indices back.
        /// </summary>
        private void SyncIndices()
        {
            _isSyncIndices = true;
            SelectedIndices.Clear();
            foreach (int index in base.SelectedIndices)
            {
                SelectedIndices.Add(index);
            }
            _isSyncIndices = false;
        }

        /// <summary>
        /// In transposed mode the native column move is cancelled, and the object itself is moved
        /// in List. Drags from or to display position 0, the title column, are ignored. Example:
        /// moving display 3 to display 1 takes List[2] out and inserts it at List[0], inside one
        /// BeginUpdate/EndUpdate pair.
        /// </summary>
        protected override void OnColumnReordered(ColumnReorderedEventArgs e)
        {
            if (!ColumnsAsRows)
            {
                base.OnColumnReordered(e);
            }
            else
            {
                e.Cancel = true;
                if (e.NewDisplayIndex == 0 || e.OldDisplayIndex == 0)
                {
                    return;
                }
                T removeItem = List[e.OldDisplayIndex - 1];
                BeginUpdate();
                try
                {
                    List.RemoveAt(e.OldDisplayIndex - 1);
                    List.Insert(e.NewDisplayIndex - 1, removeItem);
                }
                finally
                {
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// Selection as a collection of objects, kept in a SortedList that maps each object to its
        /// List index. T must therefore be comparable by the default comparer, and enumeration
        /// follows that order rather than the order of selection.
        /// </summary>
        private class SelectedObjectsCollection : ICollection<T>
        {
            private readonly InversedExtListView<T, TList, TView> _listView;
            private readonly TList _list;
            private readonly SortedList<T, int> _objects;
            private bool _changing;

            public SelectedObjectsCollection(InversedExtListView<T, TList, TView> listView)
            {
                _listView = listView;
                _listView.SelectedIndexChanged += ListView_SelectedIndexChanged;
                _listView.VirtualItemsSelectionRangeChanged += ListView_VirtualItemsSelectionRangeChanged;
                // Indices are resolved against the List instance present when the collection is
                // created.
                _list = listView.List;
                _objects = new SortedList<T, int>();
            }

            private void ListView_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
            {
                Reload();
            }

            private void ListView_SelectedIndexChanged(object sender, EventArgs e)
            {
                Reload();
            }

            /// <summary>
            /// Rebuilds the map from the view's selected indices, skipping indices past the end or
            /// null objects, then raises the selected-objects notification. It does nothing while
            /// Add or Clear is changing the selection itself.
            /// </summary>
            private void Reload()
            {
                if (!_changing)
                {
                    _objects.Clear();
                    foreach (int index in _listView.SelectedIndices)
                    {
                        if (index < _list.Count && _list[index] != null)
                        {
                            _objects[_list[index]] = index;
                        }
                    }
                    _listView.RaiseOnSelectedObjectsChanged();
                }
            }

            /// <summary>
            /// Null objects and objects not in the list are ignored. _changing makes the Reload
            /// triggered by the selection change return at once, so the map is updated directly.
            /// </summary>
            public void Add(T item)
            {
                if (item != null)
                {
                    var index = _list.IndexOf(item);
                    if (index > -1)
                    {
                        _changing = true;
                        try
                        {
                            _listView.SelectedIndices.Add(index);
                            _objects[item] = index;
                        }
                        finally
                        {
                            _changing = false;
                        }
                    }
                }
            }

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

            public Boolean Contains(T item)
            {
                return _objects.ContainsKey(item);
            }

            public void CopyTo(T[] array, Int32 arrayIndex)
            {
                _objects.Keys.CopyTo(array, arrayIndex);
            }

            public Int32 Count
            {
                get { return _objects.Count; }
            }

            public Boolean IsReadOnly
            {
                get { return false; }
            }

            /// <summary>
            /// The stored index is dropped from the map either way. It returns true only if that
            /// index was still selected and has been deselected.
            /// </summary>
            public bool Remove(T item)
            {
                if (_objects.ContainsKey(item))
                {
                    Int32 index = _objects[item];
                    _objects.Remove(item);
                    if (_listView.SelectedIndices.Contains(index))
                    {
                        _listView.SelectedIndices.Remove(index);    
                        return true;
                    }
                    return false;
                }
                return false;
            }

            public IEnumerator<T> GetEnumerator()
            {
                return _objects.Keys.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }


    }
}
