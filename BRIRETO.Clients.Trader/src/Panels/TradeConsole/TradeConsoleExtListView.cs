/*
 * A trade console list of PositionState rows, in which only the Net Pos, StopLoss and TakeProfit
 * cells can be edited. The editor opens only through ShowEditor, not on a mouse click, and stays
 * open when list items change. Contract lists dragged onto the view are added, and the selected
 * row's contract can be dragged out. Cells are drawn by a QuoteListViewPainter that is told when a
 * paint message is in progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.Trader.Panels.TradeConsole
{
	public class TradeConsoleExtListView : ExtEditableListView<PositionState, TradeConsoleExtList, TradeConsoleExtView>
	{
		/// <summary>
		/// These names are compared with column Name in GetEditableColumnAt, which also decides
		/// where the context menu is suppressed.
		/// </summary>
		public static readonly List<string> EditableColumns = new List<string> {"Net Pos", "StopLoss", "TakeProfit"};

		readonly QuoteListViewPainter _painter;

		public TradeConsoleExtListView()
		{
			HideEditorOnListItemChanged = false;
            ShowEditorOnMouseClick = false;
			AcceptChangesOnEnter = true;

			AllowDrop = true;
			ContextMenuStrip.Opening += ContextMenuStrip_Opening;

			_painter = new QuoteListViewPainter(this, new QuotesDisplayConfig());
		}

		public void SelectItemFor(IContract contract)
		{
			if (contract == null)
				return;
			// The first row whose position contract equals the argument is chosen; if nothing
			// matches, the selection is left as it was.
			var ps = List.Find(s => Equals(s.Position.Contract, contract));
			if (ps == null)
				return;
			var index = List.IndexOf(ps);

			// Clearing first makes the found row the only selected one.
			SelectedIndices.Clear();
			SelectedIndices.Add(index);
		}

		public void ShowEditor()
		{
			ShowEditor(CursorItem, CursorSubItem);
		}

		public void AssignEditor(string columnCaption, Control editor)
		{
			AssignEditor(GetColumnIndex(columnCaption), editor);
		}

		public int GetColumnIndex(string columnCaption)
		{
			// Gives -1 when no title matches, and AssignEditor receives that -1 unchanged.
			return ColumnView.Columns.FindIndex(col => col.Title == columnCaption);
		}

		public int GetColumnIndex(Point location)
		{
			var item = GetItemAt(location.X, location.Y);
			var subItem = item?.GetSubItemAt(location.X, location.Y);
			// Gives -1 when the point is not over any item or subitem; otherwise the subitem's
			// position within its row.
			return subItem == null ? -1 : item.SubItems.IndexOf(subItem);
		}

		public string GetEditableColumnAt(Point location)
		{
            var colIndex = GetColumnIndex(location);
            if (colIndex < 0)
				return null;

			var name = Columns[colIndex].Name;
			// Null means either no cell under the point or a cell that is not editable.
			return EditableColumns.Contains(name) ? name : null;
		}

		void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
		{
            var editableColumnAtLocation = GetEditableColumnAt(PointToClient(MousePosition));
            // Cancelling hides the menu on a right-click over an editable cell.
            e.Cancel = editableColumnAtLocation != null;
		}

		static List<IContract> GetDraggedContracts(IDataObject data)
		{
			// Yields null when the payload holds no List<IContract>.
			return data.GetData(typeof(List<IContract>)) as List<IContract>;
		}

		protected override void OnDragDrop(DragEventArgs e)
		{
			var contracts = GetDraggedContracts(e.Data);
			// Drops that carry no contracts go to base handling; contract drops add each contract
			// and skip base.
			if (contracts == null || contracts.Count == 0)
			{
				base.OnDragDrop(e);
				return;
			}
			foreach (var c in contracts)
				List.AddContract(c);
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			// Copy is offered only for contract-list payloads; anything else gets no effect.
			e.Effect = GetDraggedContracts(e.Data) == null ? DragDropEffects.None : DragDropEffects.Copy;
		}

		protected override void OnItemDrag(ItemDragEventArgs e)
		{
			// Wrapping the contract in a list matches the format GetDraggedContracts reads.
			var contract = SelectedObject.Position.Contract.AsList();
			DoDragDrop(contract, DragDropEffects.Copy);
		}

		protected override void OnDrawSubItem(DrawListViewSubItemEventArgs e)
		{
			_painter.OnDrawSubItem(e, base.OnDrawSubItem);
		}

		protected override void WndProc(ref Message m)
		{
			// 0xf is WM_PAINT; the flag is true only while base handles that message.
			if (m.Msg == 0xf)
				_painter.InWmPaintMsg = true;
			base.WndProc(ref m);
			if (m.Msg == 0xf)
				_painter.InWmPaintMsg = false;
		}
	}
}
