/*
 * Adds header sorting, native sort arrows, a right-click context menu and object-based check boxes
 * on top of BaseExtListView. A header click or the SortColumn/SortReverse setters update the sort
 * column and direction, then UpdateSorting re-sorts RenderList, redraws the arrows and restores
 * the selected object. Checked state is kept in _checkedObjects by object rather than by row, so
 * it survives sorting. CreateItem reapplies that state whenever a row is built, and the mouse and
 * key overrides toggle it before the native handling can. The right mouse-up handler resolves the
 * clicked item and column and stores them for the menu until it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.WinForms.ExtListView
{
    public class ExtListView<T, TList> : BaseExtListView<T, TList>
        where T : class
        where TList : BaseExtList<T>, new()
    {

        /// <summary>
        /// Current sort column. Initialize sets it to the view's default column, and header clicks
        /// or the SortColumn setter replace it.
        /// </summary>
        private IColumn<T> _sortColumn;
        /// <summary>
        /// Direction flag: false sorts ascending. A second click on the same header flips it, and a
        /// click on another header resets it.
        /// </summary>
        private bool _sortReverse;

        /// <summary>
        /// Item and column under the last right-click. They are set just before the menu opens and
        /// cleared when it closes, so menu handlers in derived classes read them while it is shown.
        /// </summary>
        protected IColumn<T> _clickedColumn;
        protected T _clickedItem;

        /// <summary>
        /// Last seen value of RenderList.IsSorted. It lets the list-change handler redraw the
        /// arrows only when the sorted state flips.
        /// </summary>
        private bool _isSorted;

        /// <summary>
        /// Checked objects, held by object instead of row index, so reordering or filtering
        /// RenderList does not move a check to another row.
        /// </summary>
        private readonly List<T> _checkedObjects = new List<T>();

        public ExtListView(ExtView<T> view)
            : base(view)
        {
            Initialize();
        }

        public ExtListView(TList list, ExtView<T> view)
            : base(list, view)
        {
            Initialize();
        }

        /// <summary>
        /// Also registers the control with the container, which then owns its disposal.
        /// </summary>
        public ExtListView(IContainer container, ExtView<T> view)
            : base(container, view)
        {
            container.Add(this);
            Initialize();
        }

        /// <summary>
        /// Raised at the end of UpdateSorting. It is not raised when the previously selected object
        /// is no longer in RenderList, because the method returns early in that case.
        /// </summary>
        public event EventHandler SortingUpdated;

        /// <summary>
        /// Runs after the base constructor has set _columnView. When the default column cannot be
        /// sorted, the whole header is made non-clickable, so no column click reaches
        /// OnColumnClick. The ListChanged subscription is undone in Dispose.
        /// </summary>
        private void Initialize()
        {
            _sortColumn = _columnView.DefaultColumn;
            if (!_columnView.DefaultColumn.IsSortable)
            {
                HeaderStyle = ColumnHeaderStyle.Nonclickable;
            }
            RenderList.ListChanged += RenderListOnListChanged;
        }

        private void RenderListOnListChanged(BaseExtList<T> sender, ExtList.ListEventActions.ListEventArgs<T> args)
        {
            // Comparing before storing means only transitions trigger a redraw. For example, an
            // insert that makes the list unsorted clears the arrows once.
            if (_isSorted != RenderList.IsSorted)
            {
                AdjustSortIcon();
                _isSorted = RenderList.IsSorted;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (RenderList != null)
            {
                RenderList.ListChanged -= RenderListOnListChanged;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A header's Tag carries its IColumn&lt;T&gt;. Headers without one, or non-sortable
        /// columns, leave sorting unchanged, but the base event is still raised. Example: click
        /// Name, which sorts ascending; click Name again, which reverses; click Date, which sorts
        /// Date ascending.
        /// </summary>
        protected override void OnColumnClick(ColumnClickEventArgs e)
        {
            IColumn<T> column = Columns[e.Column].Tag as IColumn<T>;
            if (column != null && column.IsSortable)
            {
                if (column != _sortColumn)
                {
                    _sortReverse = false;
                }
                else
                {
                    _sortReverse = !_sortReverse;
                }
                _sortColumn = column;
                UpdateSorting();
            }
            base.OnColumnClick(e);
        }

        /// <summary>
        /// The selected object is captured before sorting because its row index changes. Afterwards
        /// it is looked up again, scrolled into view and reselected.
        /// </summary>
        private void UpdateSorting()
        {
            if (_sortColumn == null)
            {
                return;
            }
            var selectedObject = SelectedObject;
            Sort(_sortColumn, _sortReverse);
            AdjustSortIcon();
            if (selectedObject != null)
            {
                int index = RenderList.IndexOf(selectedObject);
                if (index < 0)
                {
                    return;
                }
                Items[index].EnsureVisible();
                SelectedObject = selectedObject;
            }
            if (SortingUpdated != null)
            {
                SortingUpdated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Rebuilding the headers drops their native sort flags, so the arrows are reapplied.
        /// </summary>
        protected override void CreateColumns()
        {
            base.CreateColumns();
            AdjustSortIcon();
        }

        /// <summary>
        /// Builds the comparer from the chosen column and the view's default column through
        /// Tools.ChainComparer, then wraps it in Tools.InverseComparer with the direction flag.
        /// Derived classes can override it to sort differently.
        /// </summary>
        protected virtual void Sort(IColumn<T> sortColumn, bool reverse)
        {
            RenderList.Sort(new Tools.InverseComparer<T>(new Tools.ChainComparer<T>(sortColumn, _columnView.DefaultColumn), reverse));
        }

        public override String SortColumn
        {
            get
            {
                // The title comes from casting the column to IFieldWrapper<T>, so every sortable
                // column must implement that interface.
                return _sortColumn == null ? base.SortColumn : ((IFieldWrapper<T>)_sortColumn).Title;
            }
            set
            {
                // Looks up the column by title. An unknown title is ignored, and the current
                // direction is kept rather than reset.
                IColumn<T> findColumn = ColumnView[value];
                if (findColumn != null)
                {
                    _sortColumn = findColumn;
                    UpdateSorting();
                }
            }
        }

        public override Boolean SortReverse
        {
            get
            {
                return _sortReverse;
            }
            set
            {
                // Assigning the direction re-sorts immediately, even when the value is unchanged.
                _sortReverse = value;
                UpdateSorting();
            }
        }

        /// <summary>
        /// Right-button handler that resolves the object and column under the pointer before
        /// showing the menu. A sub-item's Tag is its column. A sub-item without a Tag on a row
        /// means the first column, whose text is the row's own.
        /// </summary>
        protected void ExtListView_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ListViewHitTestInfo hit = HitTest(e.Location);
                T item = default(T);
                IColumn<T> column = null;
                if (hit.Item != null)
                {
                    item = hit.Item.Tag as T;
                }
                if (hit.SubItem != null)
                {
                    if (hit.SubItem.Tag != null)
                    {
                        column = hit.SubItem.Tag as IColumn<T>;
                    }
                    else if (hit.Item != null)
                    {
                        column = _columnView.Columns[0];
                    }
                }
                // Fallback when no sub-item was hit, such as the blank area below the rows. Header
                // widths are summed in collection order. Example: widths 100 and 80 with X=130
                // select the second header, because 100 ≤ 130 < 180.
                if (column == null)
                {
                    int columnItem = 0;
                    foreach (ColumnHeader col in Columns)
                    {
                        if (e.X >= columnItem && e.X < columnItem + col.Width)
                        {
                            column = col.Tag as IColumn<T>;
                            break;
                        }
                        columnItem += col.Width;
                    }
                }
                ShowContextMenu(e.Location, hit.Location, item, column);
            }
        }

        /// <summary>
        /// Stores the pair for menu handlers, then opens the strip at the mouse position. Overrides
        /// can inspect hittest to choose other behaviour.
        /// </summary>
        protected virtual void ShowContextMenu(Point location, ListViewHitTestLocations hittest, T item, IColumn<T> column)
        {
            _clickedItem = item;
            _clickedColumn = column;
            contextMenuStrip.Show(this, location);
        }

        /// <summary>
        /// Clearing the pair on close keeps a later action from acting on a stale item.
        /// </summary>
        private void contextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            _clickedColumn = null;
            _clickedItem = null;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// Fetches the list view's tooltip window, then sets its delays. TTDT_AUTOMATIC at 1 ms
        /// derives all delays from that value, and the following call overrides the auto-pop time
        /// to 5000 ms.
        /// </summary>
        private void SetTooltipDelays()
        {
            const int LVM_GETTOOLTIPS = 0x104E;
            const int TTM_SETDELAYTIME = 0x0403;
            const int TTDT_AUTOMATIC = 0;
            const int TTDT_AUTOPOP = 2;

            IntPtr hWndTT = Tools.SendMessage(new HandleRef(this, this.Handle), LVM_GETTOOLTIPS, 0, 0);
            var hWndTT2 = new HandleRef(this, hWndTT);
            Tools.SendMessage(hWndTT2, TTM_SETDELAYTIME, TTDT_AUTOMATIC, 1);
            Tools.SendMessage(hWndTT2, TTM_SETDELAYTIME, TTDT_AUTOPOP, 5000);
        }

        /// <summary>
        /// Draws the native header arrows. Each header item's format is read with HDM_GETITEM and
        /// both sort flags are cleared. Only the header tagged with _sortColumn gets SORTUP, or
        /// SORTDOWN when reversed, and only while List.IsSorted. Without a window handle or a list
        /// the method does nothing.
        /// </summary>
        private void AdjustSortIcon()
        {
            const uint LVM_GETHEADER = 0x101F;
            const uint HDM_GETITEM = 0x120B;
            const uint HDM_SETITEM = 0x120C;
            const int HDI_FORMAT = 0x0004;
            const int HDF_SORTDOWN = 0x0200;
            const int HDF_SORTUP = 0x0400;

            if (!IsHandleCreated || List == null)
            {
                return;
            }
            var hHeader = Tools.SendMessage(this.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);
            foreach (ColumnHeader col in Columns)
            {
                var hitem = new HITEM
                {
                    mask = HDI_FORMAT
                };
                // The item is written back only after a successful read, so format bits other than
                // the two sort flags are preserved.
                if (Tools.SendMessage(hHeader, HDM_GETITEM, (IntPtr)col.Index, hitem) > 0)
                {
                    if (hitem != null)
                    {
                        hitem.fmt = (hitem.fmt & ~(HDF_SORTUP | HDF_SORTDOWN))
                                    | ((List.IsSorted && col.Tag == _sortColumn)
                                           ? _sortReverse ? HDF_SORTDOWN : HDF_SORTUP
                                           : 0);
                        Tools.SendMessage(hHeader, HDM_SETITEM, (IntPtr)col.Index, hitem);
                    }
                }
            }
        }

        /// <summary>
        /// Empty when check boxes are off. Otherwise it is a lazy filter over RenderList, evaluated
        /// on each enumeration. Checked objects that were filtered out are left out of the result
        /// but stay stored.
        /// </summary>
        public IEnumerable<T> CheckedObjects
        {
            get
            {
                if (!CheckBoxes)
                {
                    return new List<T>();
                }
                return _checkedObjects.Where(item => RenderList.Contains(item));
            }
        }

        /// <summary>
        /// Applies the stored check state to every row the base builds. Indices outside RenderList
        /// return the base item untouched.
        /// </summary>
        protected override ListViewItem CreateItem(int index)
        {
            ListViewItem item = base.CreateItem(index);

            if (!CheckBoxes)
            {
                return item;
            }

            if (index < 0 || index >= RenderList.Count)
            {
                return item;
            }
            bool prop = _checkedObjects.Contains(RenderList[index]);
            // Assigning the opposite value first means the final assignment is always an actual
            // change of Checked.
            item.Checked = !prop;
            item.Checked = prop;
            return item;
        }

        /// <summary>
        /// Toggles one row's check. ItemCheck is raised with the new and old state before the set
        /// changes. The row is then rebuilt, and ItemChecked and RenderList.Changed tell listeners
        /// the object changed.
        /// </summary>
        private void CheckCheck(int index)
        {
            if (!CheckBoxes)
            {
                return;
            }
            T item = RenderList[index];
            if (_checkedObjects.Contains(item))
            {
                OnItemCheck(new ItemCheckEventArgs(index, CheckState.Unchecked, CheckState.Checked));
                _checkedObjects.Remove(item);
            }
            else
            {
                OnItemCheck(new ItemCheckEventArgs(index, CheckState.Checked, CheckState.Unchecked));
                _checkedObjects.Add(item);
            }
            RemoveCacheItem(index); // the cached item still shows the old check
            OnItemChecked(new ItemCheckedEventArgs(Items[index]));
            RenderList.Changed(item);
        }

        /// <summary>
        /// Keyboard toggle for the first selected row. It returns false when nothing is selected,
        /// so the key falls through to normal handling.
        /// </summary>
        private bool CheckCheck()
        {
            if (SelectedIndices.Count <= 0)
            {
                return false;
            }
            CheckCheck(SelectedIndices[0]);
            return true;
        }

        /// <summary>
        /// The check box band runs from x=0 to whichever of the label or icon starts further left,
        /// across the row's height. Example: icon left 20, label left 36, row top 40 and height 17
        /// give (0,40,20,17). A click at x=10 toggles the check, while x=25 does not.
        /// </summary>
        private bool CheckCheck(MouseEventArgs e)
        {
            ListViewItem viewItem = GetItemAt(e.X, e.Y);
            if (viewItem != null)
            {
                int index = viewItem.Index;
                Rectangle labelBounds = viewItem.GetBounds(ItemBoundsPortion.Label);
                Rectangle iconBounds = viewItem.GetBounds(ItemBoundsPortion.Icon);
                var checkBoxArea = new Rectangle(0, labelBounds.Top, Math.Min(labelBounds.Left, iconBounds.Left), labelBounds.Height);
                if (checkBoxArea.Contains(e.Location))
                {
                    CheckCheck(index);
                    return true;
                }
            }
            return false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (CheckBoxes)
            {
                // A click that toggled a check skips the base handler, so it is not also processed
                // as an ordinary mouse-down.
                if (!CheckCheck(e))
                {
                    base.OnMouseDown(e);
                }
            }
            else
            {
                base.OnMouseDown(e);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            if (CheckBoxes)
            {
                if (!CheckCheck(e))
                {
                    base.OnMouseDoubleClick(e);
                }
            }
            else
            {
                base.OnMouseDoubleClick(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Space toggles the first selected row. With no selection the key is handled normally.
            if (e.KeyChar == ' ' && CheckCheck())
            {
                return;
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Programmatic check. Repeating the same state does nothing, and RenderList.Changed fires
        /// only on a real change. ItemCheck and ItemChecked are not raised.
        /// </summary>
        public void CheckObject(T item, Boolean check)
        {
            if (check)
            {
                if (!_checkedObjects.Contains(item))
                {
                    _checkedObjects.Add(item);
                    RenderList.Changed(item);
                }
            }
            else if (_checkedObjects.Contains(item))
            {
                _checkedObjects.Remove(item);
                RenderList.Changed(item);
            }
        }

        /// <summary>
        /// Replaces the set with exactly the objects now in RenderList, so objects that were
        /// checked but are filtered out are dropped. No item events are raised; the whole list is
        /// refreshed instead.
        /// </summary>
        public void CheckAll()
        {
            _checkedObjects.Clear();
            _checkedObjects.AddRange(RenderList);
            RefreshList();
        }

        public void UncheckAll()
        {
            _checkedObjects.Clear();
            RefreshList();
        }
    }
}
