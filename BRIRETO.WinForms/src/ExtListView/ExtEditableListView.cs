/*
 * Wires column objects into the editable list view: columns that implement IEditableColumn create
 * their editors, fill them when shown and take values back when hidden. The list is owner-drawn,
 * and subitems whose Tag is an IExtColumn paint their own cells while a WM_PAINT is handled. Mouse
 * moves track the hovered row item and column; a change sends MouseLeave to the old cell and
 * MouseEnter to the new one. Clicks, downs and ups go to the hovered column. Handlers report back
 * through CellActivityInfo, so OnMouseEvent can mark the item changed or redraw its row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using ListViewItem = System.Windows.Forms.ListViewItem;
namespace BRIRETO.WinForms.ExtListView {
	public class ExtEditableListView<T, TList, TView>:EditableListView<T, TList, TView>  where T : class
	    where TList : BaseExtList<T>, new()
	    where TView : ExtView<T>, new() {
		public ExtEditableListView() {
			OwnerDraw = true;
			EditorShown += ExtEditableListView_OnShowEditor;
			EditorHidden += ExtEditableListView_OnHideEditor;
		}
		void ExtEditableListView_OnShowEditor(ListViewItem listItem, int columnIndex, Control editor, ref bool showEditor, ref bool useTextFromSubItem) {
            if (ColumnView.Columns[columnIndex] is IEditableColumn column) {
				// The column fills the editor itself and may decline to show it, so the subitem's
				// text is not copied over.
				showEditor = column.InitializeEditor(listItem, editor);
                useTextFromSubItem = false;
			}
		}

		void ExtEditableListView_OnHideEditor(ListViewItem listItem, int columnIndex, Control editor) {
            if (ColumnView.Columns[columnIndex] is IEditableColumn column) {
				column.ApplyChanges(listItem, editor);
			}
		}

		protected override void CreateColumns() {
			if(IsDisposed) {
				return;
			}
			// The open editor is hidden without committing, since the columns it belongs to are
			// being rebuilt.
			HideEditor(true);
			base.CreateColumns();
			foreach (ColumnHeader columnHeader in Columns) {
				IColumn<T> column = columnHeader.Tag as IColumn<T>;
				if( column == null) {
					continue;
				}
				if(!(column is IEditableColumn editorColumn)) {
					continue;
				}
				Control editor = editorColumn.CreateControl(this);
				if (editor == null) {
					continue;
				}
				// Registered under the column's index in the view, matching how TryShowEditor
				// looks editors up.
				AssignEditor(ColumnView.Columns.IndexOf(column), editor);
			}
		}
		protected bool IsInWmPaintMsg = InversedExtListView<T, TList, TView>.PaintsInChild;
		protected override void WndProc(ref Message m) {
			switch(m.Msg) {
				case Win32.MessageCodes.WM_PAINT: {
					// Set around the base handling of WM_PAINT so OnDrawSubItem paints only then,
					// unless PaintsInChild keeps it true between paints.
					IsInWmPaintMsg = true;
					base.WndProc(ref m);
					IsInWmPaintMsg = InversedExtListView<T, TList, TView>.PaintsInChild;
					break;
				}
				default: {
					base.WndProc(ref m);
					break;
				}
			}
		}
		protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs e) {
			e.DrawDefault = true;
			base.OnDrawColumnHeader(e);
		}
		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e) {
			if(!IsInWmPaintMsg) {
				return;
			}
		    if (e.SubItem.Tag is IExtColumn<T> column) {
				// The cell under the last hovered subitem is painted with the hover flag set.
				column.PaintCell(e, ((BaseExtList<T>) List)[e.ItemIndex], ReferenceEquals(e.SubItem, _lastHoveredListSubItem));
			}else {
				e.DrawDefault = true;
			}
			base.OnDrawSubItem(e);
		}
		T _lastHoveredItem;
		IExtColumn<T> _lastHoveredCol;
		ListViewItem _lastHoveredListItem;
		ListViewItem.ListViewSubItem _lastHoveredListSubItem;
		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			Point location = PointToClient(new Point(MousePosition.X, MousePosition.Y));
			ListViewItem item = GetItemAt(location.X, location.Y);
			ListViewItem.ListViewSubItem subitem = item?.GetSubItemAt(location.X, location.Y);
			// When the pointer is still inside a cell's bounds, the hovered cell is kept and no
			// MouseLeave is sent.
			if(subitem != null) {
			    if (subitem.Bounds.Contains(location)) {
					return;
				}
			}
			EditorMouseLeave();
		}
		protected override void OnMouseClick(MouseEventArgs e) {
			base.OnMouseClick(e);
			if(_lastHoveredItem != null && _lastHoveredCol != null) {
				OnMouseEvent(GetCellInfo(e, _lastHoveredItem), _lastHoveredCol.MouseClick);
			}
		}
        CellActivityInfo<T> GetCellInfo(MouseEventArgs args, T item) {
            ListViewHitTestInfo hitInfo;
            try {
                hitInfo = HitTest(args.X, args.Y);
            } catch (ObjectDisposedException) {
                return null;
            }
            return GetCellInfo(args, item, hitInfo.Item, hitInfo.SubItem);
        }
        CellActivityInfo<T> GetCellInfo(MouseEventArgs args, T item, ListViewItem listViewItem, ListViewItem.ListViewSubItem listViewSubItem) {
			// An item no longer in the list gives no cell info, so its handlers are not called.
			int index = List.IndexOf(item);
			if(index < 0) {
				return null;
			}
			return new CellActivityInfo<T> {
				MouseArgs = args,
				Item = item,
				Index = index,
				ListItem = listViewItem,
				ListSubItem = listViewSubItem,
				Update = ()=>List.ChangedAt(index)
			};
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			if(_lastHoveredItem != null && _lastHoveredCol != null) {
				OnMouseEvent(GetCellInfo(e, _lastHoveredItem), _lastHoveredCol.MouseDown);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			if(_lastHoveredItem != null && _lastHoveredCol != null) {
				OnMouseEvent(GetCellInfo(e, _lastHoveredItem), _lastHoveredCol.MouseUp);
			}
		}

		void OnMouseEvent(CellActivityInfo<T> cellInfo, Action<CellActivityInfo<T>> handler) {
			if(cellInfo == null) {
				return;
			}
			handler(cellInfo);
			// The handler asks for updates through the info's flags; the redraw is skipped if the
			// row index is no longer within the items.
			if(cellInfo.ItemChanged) {
				List.Changed(cellInfo.Item);
			}
			if(cellInfo.NeedRedraw && ItemsCount > cellInfo.Index) {
				RedrawItems(cellInfo.Index, cellInfo.Index, false);
			}
		}

		void EditorMouseLeave() {
			if(_lastHoveredItem == null || _lastHoveredCol == null) {
				return;
			}
			var cellInfo = GetCellInfo(null, _lastHoveredItem, _lastHoveredListItem, _lastHoveredListSubItem);
			var currentColumn = _lastHoveredCol;
			// Hover state is cleared before the MouseLeave handler runs, so events raised from
			// inside it start from no hovered cell.
			_lastHoveredCol = null;
			_lastHoveredItem = null;
			_lastHoveredListItem = null;
			_lastHoveredListSubItem = null;
			OnMouseEvent(cellInfo, currentColumn.MouseLeave);
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			ListViewItem item = GetItemAt(e.X, e.Y);
			ListViewItem.ListViewSubItem subitem = item?.GetSubItemAt(e.X, e.Y);
			if(item == null || subitem == null) {
				EditorMouseLeave();
				return;
			}
			T newItem = ((BaseExtList<T>) List)[item.Index];
			var newCol = subitem.Tag as IExtColumn<T>;
			// Only a change of item or column counts as entering a new cell; moving within one
			// cell sends nothing.
			if(!ReferenceEquals(newItem, _lastHoveredItem) || !ReferenceEquals(newCol, _lastHoveredCol)) {
				if(_lastHoveredItem != null && _lastHoveredCol != null) {
					EditorMouseLeave();
				}
				_lastHoveredCol = newCol;
				_lastHoveredItem = newItem;
				_lastHoveredListItem = item;
				_lastHoveredListSubItem = subitem;
				// The new cell is recorded even when it has no column handler, so leaving it later
				// sends no MouseLeave.
				if(newItem != null && newCol != null) {
					OnMouseEvent(GetCellInfo(e, newItem, item, subitem), newCol.MouseEnter);
				}
			}
		}
	}
}
