/*
 * List view for hypothetical positions in which the HypoNewItem placeholder row acts as an "add"
 * link. Clicking it, or selecting it by keyboard, raises CreateNewItemRequest. Editing starts on
 * double-click only and is refused for the placeholder. Filtered lists, selection and SelectAll
 * exclude the placeholder, and sorting uses HypoBaseComparer on RenderList.
 */
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList.Columns;
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Linq;

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
	public class HypoPositionsExtListView : ExtEditableListView<HypoBase, HypoExtList, HypoPositionsExtView>
	{
		/// <summary>
		/// Guards against the request being raised again while its handler is still running.
		/// </summary>
		private bool _newItemActivated = false;

		public event EventHandler CreateNewItemRequest;

		/// <summary>
		/// The placeholder is excluded here, so callers only see real positions.
		/// </summary>
		public IEnumerable<HypoBase> FilteredList => FilterList(List);

		public IEnumerable<HypoBase> FilteredSelectedObjects => FilterList(SelectedObjects);

		public HypoPositionsExtListView()
		{
			ShowEditorOnMouseClick = false;
			ShowEditorOnDoubleClick = true;
			EditorShown += ProcessEditorShown;
		}

		/// <summary>
		/// With MultiSelect off, nothing changes. Otherwise the selection is replaced by every
		/// visible real item in render order.
		/// </summary>
		public void SelectAll()
		{
			if (MultiSelect)
			{
				SelectedObjects.Clear();

				foreach (var item in FilterList(RenderList))
				{
					SelectedObjects.Add(item);
				}
			}
		}

		public static IEnumerable<HypoBase> FilterList(IEnumerable<HypoBase> list)
		{
			return list.Where(hb => !(hb is HypoNewItem));
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// The hand cursor shows only over the placeholder while the list is enabled and no
			// editor is open.
			if (Enabled)
			{
				var item = GetItemAt(e.X, e.Y);

				if (CurrentEditor == null && item != null && item.Tag is HypoNewItem)
				{
					Cursor = Cursors.Hand;
					return;
				}
			}

			Cursor = Cursors.Default;
		}

		protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
		{
			base.OnItemSelectionChanged(e);

			// A selection made with no mouse button held, such as by keyboard, triggers creation.
			// Mouse clicks are handled by OnItemClicked instead.
			if (e.Item.Tag is HypoNewItem && e.IsSelected && MouseButtons == MouseButtons.None)
			{
				OnNewItemActivated();
			}
		}

		protected override void OnItemClicked(HypoBase obj)
		{
			base.OnItemClicked(obj);

			if (obj is HypoNewItem)
			{
				OnNewItemActivated();
			}
		}

		/// <summary>
		/// The flag is reset in finally, so a handler that throws doesn't block later requests.
		/// </summary>
		protected virtual void OnNewItemActivated()
		{
			if (_newItemActivated == false)
			{
				var handler = CreateNewItemRequest;

				if (handler != null)
				{
					try
					{
						_newItemActivated = true;
						handler(this, EventArgs.Empty);
					}
					finally
					{
						_newItemActivated = false;
					}
				}
			}
		}

		/// <summary>
		/// The editor is cancelled for the placeholder row, and also when the list entry at the
		/// row's index is no longer the object stored in the row's Tag.
		/// </summary>
		private void ProcessEditorShown(ListViewItem listItem, int columnIndex, Control editor, ref bool showEditor, ref bool useTextFromSubItem)
		{
			if (listItem.Tag is HypoNewItem
				 || List[listItem.Index] != listItem.Tag)
			{
				showEditor = false;
			}
		}

		/// <summary>
		/// The view's default column is passed along with the chosen column when building the
		/// comparer.
		/// </summary>
		protected override void Sort(IColumn<HypoBase> sortColumn, bool reverse)
		{
			RenderList.Sort(new HypoBaseComparer(sortColumn, _columnView.DefaultColumn, reverse));
		}

	}
}
