/*
 * Adds in-place cell editing to the list view: each column of the view can have an editor control
 * that is placed over the clicked cell. ShowEditor hides any open editor, checks the cell's column
 * has an editor, lets EditorShown veto or prepare it, then positions and focuses it. The editor is
 * hidden when it loses focus, on mouse down, on scrolling or on list changes. HideEditor raises
 * EditorHidden so handlers can take the edited value, then marks the row changed. Tab and
 * Shift+Tab move to the next or previous editable cell, wrapping across rows. CurrentEditor,
 * EditItem and EditSubItemIndex hold the open edit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using System.ComponentModel;
using System.Runtime.InteropServices;
using BRIRETO.WinForms.Classes;
using ListViewItem = System.Windows.Forms.ListViewItem;
namespace BRIRETO.WinForms.ExtListView {
	public class EditableListView<T, TList>:ExtListView<T, TList> where T : class
		where TList : BaseExtList<T>, new() {

		const int LVM_SCROLL = 0x1014;
		/// <summary>
		/// Any platform other than Windows NT takes the workarounds for Mono's controls below.
		/// </summary>
		static readonly bool OffWindows = Environment.OSVersion.Platform != PlatformID.Win32NT;

		public ListViewItem EditItem;
		protected ListViewItem CursorItem;
		ListViewItem _oldItem;
		protected ListViewItem.ListViewSubItem CursorSubItem;
		public int EditSubItemIndex;
		public int OldColumnIndex;
		[Browsable(false)]
		public SortedList<int, Control> Editors { get; } = new SortedList<int, Control>();
		protected bool ShowEditorOnDoubleClick;
		protected bool ShowEditorOnMouseClick = true;
		protected bool AcceptChangesOnEnter;

		protected bool HideEditorOnListItemChanged = true;
		public Control CurrentEditor;
		/// <summary>
		/// A handler may set showEditor to false to cancel the edit, or useTextFromSubItem to false
		/// when it fills the editor itself.
		/// </summary>
		public delegate void OnShowEditorEvent(ListViewItem listItem, int columnIndex, Control editor, ref bool showEditor, ref bool useTextFromSubItem);
		public event OnShowEditorEvent EditorShown;
		public delegate void OnHideEditorEvent(ListViewItem listItem, int columnIndex, Control editor);
		public event OnHideEditorEvent EditorHidden;
		public delegate void OnAddNewRowEvent();
		public event OnAddNewRowEvent NewRowAdded;
		protected bool ItemCheckChanged;
		public class ShowResult {
			public bool Success { get; private set; }
            public bool IsDisposed { get; private set; }
			private ShowResult() { }

            public static ShowResult OK() {
                return new ShowResult { Success = true };
            }

            public static ShowResult Fail(bool isDisposed = false) {
                return new ShowResult { Success = false, IsDisposed = isDisposed };
            }
		}

		public EditableListView(ExtView<T> view) : base(view) { }
		public EditableListView(TList list, ExtView<T> view) : base(list, view) { }

		protected override void OnClick(System.EventArgs e) {
			base.OnClick(e);
			if(ShowEditorOnMouseClick) {
				// With single-click editing on, double-click editing is turned off, so one click
				// does not open the editor twice.
				ShowEditorOnDoubleClick = false;
				InternalShowEditor();
			}
		}

		protected override void OnDoubleClick(System.EventArgs e) {
			base.OnDoubleClick(e);
			if(ShowEditorOnDoubleClick) {
				InternalShowEditor();
			}
		}

		void InternalShowEditor() {
			// A click that toggled a check box skips the editor once.
			if(ItemCheckChanged) {
				ItemCheckChanged = false;
				return;
			}
			ShowEditor(CursorItem, CursorSubItem);
		}

		protected override void OnItemCheck(ItemCheckEventArgs ice) {
			base.OnItemCheck(ice);
			ItemCheckChanged = ice.CurrentValue != ice.NewValue;
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			base.OnMouseMove(e);
			CursorItem = GetItemAt(e.X, e.Y);
			CursorSubItem = null;
			if(CursorItem != null) {
				// A pointer over the item's icon counts as over no item, so a click there opens no
				// editor.
				if(SmallImageList != null) {
					if(CursorItem.GetBounds(ItemBoundsPortion.Icon).Contains(e.X, e.Y)) {
						CursorItem = null;
						return;
					}
				}
				CursorSubItem = CursorItem.GetSubItemAt(e.X, e.Y);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			base.OnMouseDown(e);
			if(CurrentEditor != null) {
				HideEditor(false);
			}
		}

		public void AssignEditor(int columnIndex, Control editor) {
			if(editor != null) {
				editor.Visible = false;
				// The editor becomes a child of the list so its position is in the list's client
				// coordinates.
				if(!ReferenceEquals(editor.Parent, this)) {
					editor.Parent = this;
					editor.AutoSize = true;
				}
				// Losing focus hides and commits the editor through Editor_LostFocus.
				editor.Leave += Editor_LostFocus;
				Editors[columnIndex] = editor;
			}else {
				Editors.Remove(columnIndex);
			}
		}

		public void ClearEditors() {
			Editors.Clear();
		}

		bool _stopEvents;
		public void HideEditor(bool suppressOnHideEvent) {
			// Returns while a hide is already running, because hiding changes focus and lists,
			// which lead back here through Leave or ViewListChanged.
			if(_stopEvents || _oldItem == null || CurrentEditor == null) {
				return;
			}
			_stopEvents = true;
			try {

				if(!Disposing && !suppressOnHideEvent) {
					// A dropped-down list is closed first so it is not left open over the list.
					if(CurrentEditor is ComboBox) {
						((ComboBox)CurrentEditor).DroppedDown = false;
					}
					if(OffWindows && CurrentEditor is NumericUpDown upDown && decimal.TryParse(upDown.Text, out var typed)) {
						// Mono's NumericUpDown misses the first key typed after its value was set to the one it showed: the text typed is its value
						upDown.Value = Math.Min(upDown.Maximum, Math.Max(upDown.Minimum, typed));
					}
					EditorHidden?.Invoke(_oldItem, OldColumnIndex, CurrentEditor);
					// The row may have been removed while editing; the index check keeps
					// List.Changed from reading past the end.
					if(List.Count > _oldItem.Index) {
						List.Changed(((BaseExtList<T>) List)[_oldItem.Index]);
					}
				}
				// Even with suppressOnHideEvent the editor is hidden and the edit state reset;
				// only EditorHidden and List.Changed are skipped.
				if(CurrentEditor != null) {
					CurrentEditor.Visible = false;
					CurrentEditor = null;
					_oldItem = null;
					OldColumnIndex = -1;
				}
			}finally {
				_stopEvents = false;
			}

		}

		public bool ShowEditor(int subItemIndex) {
			var item = EditItem ?? CursorItem;
			return ShowEditor(item, item.SubItems[subItemIndex]);
		}

		public bool ShowEditor(ListViewItem item, ListViewItem.ListViewSubItem subItem) {
			return TryShowEditor(item, subItem).Success;
		}

		public ShowResult TryShowEditor(ListViewItem item, ListViewItem.ListViewSubItem subItem) {
			IsLastChangesCancelled = false;
			if(CurrentEditor != null) {
				HideEditor(false);
			}
			// Pending messages are handled here, so the hide above takes full effect first; this
			// can also dispose the control, which is reported as Fail(true).
			Application.DoEvents();
			if(Disposing || IsDisposed) {
				return ShowResult.Fail(true);
			}
			if(subItem == null) {
				return ShowResult.Fail();
			}
			EditItem = item;
			EditSubItemIndex = item.SubItems.IndexOf(subItem);
			if(EditSubItemIndex < 0 || EditSubItemIndex >= Columns.Count) {
				return ShowResult.Fail();
			}

			// The header's Tag holds the column object; its index in the view picks the editor.
			IColumn<T> column = Columns[EditSubItemIndex].Tag as IColumn<T>;
			int columnIndex = ColumnView.Columns.IndexOf(column);

			if(columnIndex == -1 || !Editors.ContainsKey(columnIndex)) {
				return ShowResult.Fail();
			}

			Control editor = Editors[columnIndex];
			bool showEditor = true;
			bool useTextFromSubItem = true;
			EditorShown?.Invoke(EditItem, columnIndex, editor, ref showEditor, ref useTextFromSubItem);
			if(showEditor) {
				CurrentEditor = editor;
				_oldItem = EditItem;
				OldColumnIndex = columnIndex;
				MoveEditor();
				// The editor gets the column width plus one scroll bar width, except in the last
				// column.
				editor.Width = Columns[EditSubItemIndex].Width + (EditSubItemIndex == Columns.Count - 1 ? 0 : SystemInformation.VerticalScrollBarWidth);
				// An editor sticking out on either side scrolls the list by the overflow in
				// pixels, then MoveEditor places it again.
				if(editor.Right > ClientRectangle.Right) {
					MoveHScroll(editor.Right - ClientRectangle.Right);
				}else if(editor.Left < ClientRectangle.Left) {
					MoveHScroll(editor.Left - ClientRectangle.Left);
				}
				// With check boxes, the first column's editor starts at the label so the box stays
				// clickable; its width shrinks by that left offset.
				if(CheckBoxes && EditSubItemIndex == 0) {
					editor.Left = EditItem.GetBounds(ItemBoundsPortion.Label).Left;
					editor.Width -= editor.Left;
				}
				if(useTextFromSubItem) {
					editor.Text = EditItem.SubItems[EditSubItemIndex].Text;
				}
				editor.Visible = true;
				if(OffWindows) {
					// Mono stacks the editor under the list view's own item area; a child added anew is raised over it
					// (a focused editor leaves the list on the way: that hides nothing)
					_stopEvents = true;
					Controls.Remove(editor);
					Controls.Add(editor);
					_stopEvents = false;
				}
				editor.Focus();
				editor.Select();
			} else {
			    return ShowResult.Fail();
			}
		    return ShowResult.OK();
		}

	    public bool IsLastChangesCancelled { get; private set; }


		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			// ReSharper disable RedundantJumpStatement

			if(keyData == Keys.Escape && CurrentEditor != null) {
				// Focusing the list makes the editor lose focus, which hides it; EditorHidden
				// handlers can read IsLastChangesCancelled to drop the edit.
				IsLastChangesCancelled = true;
				Focus();
				return true;
			}
			if(AcceptChangesOnEnter && keyData == Keys.Return && CurrentEditor != null) {
				Focus();
				return true;
			}
			// Keys.Back | Keys.LButton is the value of Keys.Tab, so this tests Shift+Tab; any
			// other key, or no open editor, goes to the base class.
			if((keyData != Keys.Tab && keyData != (Keys.Back | Keys.LButton | Keys.Shift)) || CurrentEditor == null) {
				return base.ProcessCmdKey(ref msg, keyData);
			}
			if(keyData == Keys.Tab) {
				// Tries each later column until one opens an editor; columns without editors fail
				// and are passed over.
				int index = EditSubItemIndex + 1;
				while(index < Columns.Count) {
					if(ShowEditor(index)) {
						break;
					}
					index++;
				}
				if(index >= Columns.Count) {
					// On the last row, subscribers to NewRowAdded get to add a row instead of
					// wrapping.
					if(EditItem.Index >= Items.Count - 1 && NewRowAdded != null) {
						NewRowAdded();
						return true;
					}
					// Moves to the next row, or back to row 0 from the last row, and tries columns
					// from the first.
					int itemIndex = EditItem.Index >= Items.Count - 1 ? 0 : EditItem.Index + 1;
					if(itemIndex < 0 || itemIndex >= Items.Count) {
						return true;
					}
					EditItem = Items[itemIndex];
					EditItem.EnsureVisible();
					index = 0;
					while(index < Columns.Count) {
						if(ShowEditor(index)) {
							break;
						}
						index++;
					}
				}
			} else {
				int index = EditSubItemIndex - 1;
				while(index >= 0) {
					if(ShowEditor(index)) {
						break;
					}
					index--;
				}
				if(index < 0) {
					// Shift+Tab past the first column goes to the previous row, or from row 0 to
					// the last row, and tries columns from the last.
					int itemIndex = EditItem.Index > 0 ? EditItem.Index - 1 : Items.Count - 1;
					EditItem = Items[itemIndex];
					EditItem.EnsureVisible();
					index = Columns.Count - 1;
					while(index >= 0) {
						if(ShowEditor(index)) {
							break;
						}
						index--;
					}
				}
			}
			return true;

			// ReSharper restore RedundantJumpStatement
		}

		void Editor_LostFocus(object sender, EventArgs e) {
			if(sender == CurrentEditor) {
				HideEditor(false);
			}
		}

		protected override void ViewListChanged(BaseExtList<T> sender, ExtList.ListEventActions.ListEventArgs<T> args) {
			if(CurrentEditor != null) {
			    if (args.ActionType != ExtList.ListEventActions.ListActionType.Change || HideEditorOnListItemChanged) {
					HideEditor(true);
				}
			}
			base.ViewListChanged(sender, args);
		}

		protected override void WndProc(ref Message m) {
			base.WndProc(ref m);
			// && binds tighter than ||, so the scroll-bar check applies only to the mouse wheel;
			// any horizontal or vertical scroll message hides the editor.
			if(m.Msg == Win32.MessageCodes.WM_HSCROLL || m.Msg == Win32.MessageCodes.WM_VSCROLL || m.Msg == Win32.MessageCodes.WM_MOUSEWHEEL &&(Tools.IsVerticalScroll(this) || Tools.IsHorizontalScroll(this))) {
				HideEditor(false);
			}
		}

		protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e) {
			base.OnColumnWidthChanging(e);
			MoveEditor();
		}

		protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e) {
			base.OnColumnWidthChanged(e);
			MoveEditor();
		}

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			MoveEditor();
		}

		protected virtual void MoveEditor() {
			// Does nothing when no edit is open or its row is no longer in the list.
			if(CurrentEditor == null || EditItem == null || EditItem.Index >= Items.Count) {
				return;
			}
			var subitem = EditItem.SubItems[EditSubItemIndex];
			// Centers the editor on the row: row Y 40 and height 17 with an editor 23 high gives
			// 40 - (23 - 17) / 2 = 37.
			CurrentEditor.Top = Math.Max(0, EditItem.Bounds.Y - (CurrentEditor.Height - EditItem.Bounds.Height) / 2);
			// The first column starts at the item's position minus 4; others at the subitem's left
			// edge. The border width is taken off and the result is kept at 0 or more.
			CurrentEditor.Left = Math.Max(0, (EditSubItemIndex == 0? EditItem.Position.X - 4 : subitem.Bounds.Left) - SystemInformation.BorderSize.Width);
		}


		void MoveHScroll(int delta) {
			Tools.SendMessage(new HandleRef(this, Handle), LVM_SCROLL, delta, 0);
			MoveEditor();
		}
	}
}
