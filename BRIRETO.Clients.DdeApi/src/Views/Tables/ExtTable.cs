/*
 * Mirrors a list of items into rows of DDE cells and refreshes those cells as the list changes.
 * List change events flag either one item or the whole list, then queue a single SendModifications
 * call through the shared InvokeControl, which refreshes the flagged rows. Add and Remove only
 * count cells, so IsEmpty can report when none remain. FilteredExtTable adds rows addressed by
 * index, an optional list filter and column lookup through the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.Filtering;
using BRIRETO.WinForms.Controls;

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	internal class ExtTable<T, ListT, ViewT> : IDisposable, IExtTable where ListT : BRIRETO.WinForms.ExtList.BaseExtList<T>, new() where ViewT : ExtView<T>, new()
	{
		protected readonly ListT List;

		private bool _changedAll;

		private bool _invoked;

		private readonly bool _createdList;

		private int _cellCounter;

		protected readonly List<TableRow<T>> Rows = new List<TableRow<T>>();

		protected readonly ViewT View = new ViewT();

		private int _LastCount;

		/// <summary>
		/// One flag per list position marks items changed since the last send; the array is resized
		/// to the list length only after a full refresh.
		/// </summary>
		private bool[] _changedItems = new bool[0];

		private static readonly InvokeControl Control = new InvokeControl();

		#region ITable members

		public string Name { get; }

		public ExtTable(string name) : this(name, new ListT())
		{
			// Runs after the chained constructor has set the flag to false, so Dispose only
			// disposes a list this table created itself.
			_createdList = true;
		}

		public ExtTable(string name, ListT list)
		{
			List = list;
			Name = name;
			List.ListChanged += OnListChanged;
			_createdList = false;
		}

		private void OnListChanged(BRIRETO.WinForms.ExtList.BaseExtList<T> sender, BRIRETO.WinForms.ExtList.ListEventActions.ListEventArgs<T> args)
		{
			if (args.ActionType != BRIRETO.WinForms.ExtList.ListEventActions.ListActionType.Change)
			{
				_changedAll = true;
				PostModifications();
				return;
			}
			// A single-item change is flagged only when no full refresh is pending, the flag array
			// matches the list length and the item is not already flagged, so repeated changes to
			// one item before the send cost one refresh.
			if ((!_changedAll) && (_changedItems.Length == List.Count) && (!_changedItems[args.Index]))
			{
				_changedItems[args.Index] = true;
				PostModifications();
			}
		}

		private void PostModifications()
		{
			// While a send is queued, further events only set flags: changes to items 0 and 2
			// before the send yield one call that refreshes rows 0 and 2.
			if (_invoked) return;
			_invoked = true;
			Control.BeginInvoke<Action>(SendModifications);
		}

		private void SendModifications()
		{
			_invoked = false;
			if (_changedAll)
			{
				// Rows past the end of the list are refreshed with default(T), which TableCell
				// shows as "0" or a blank.
				for (int i = 0; i < Rows.Count; i++) SendModifications(Rows[i], i < List.Count ? List[i] : default(T));
			    _changedItems = new bool[List.Count];
			}
			else
			{
				int sizeMin = Math.Min(List.Count, Rows.Count);
				if (sizeMin <= _changedItems.Length)
				{
					for (int i = 0; i < sizeMin; i++)
				    {
						if (!_changedItems[i]) continue;
				        SendModifications(Rows[i], List[i]);
				        _changedItems[i] = false;
				    }
				}
			}
			_changedAll = false;
			_LastCount = List.Count;
		}

		private void SendModifications(TableRow<T> row, T item)
		{
			row.Refresh(item);
		}

		public virtual void Dispose()
		{
			List.ListChanged -= OnListChanged;
			if (_createdList) List.Dispose();
		}

		public virtual void Add(AdvisedValue value)
		{
			_cellCounter++;
		}

		public virtual void Remove(AdvisedValue value)
		{
			_cellCounter--;
		}

		public virtual bool IsEmpty => _cellCounter == 0;

		#endregion
	}

	internal class FilteredExtTable<T, ListT, ViewT> : ExtTable<T, ListT, ViewT> where ListT : ExtList<T>, new() where ViewT : ExtView<T>, new()
	{
		public FilteredExtTable(string name, string filter) : this(name, filter, null)
		{
		}

		public FilteredExtTable(string name, string filter, SmartFilterDelegate smartFilter) : this(name, filter, smartFilter, null)
		{
		}

		public FilteredExtTable(string name, string? filter, SmartFilterDelegate? smartFilter, SmartFilterPostProcessDelegate? smartPostProcess) : base(name)
		{
			if (!string.IsNullOrEmpty(filter))
			{
				SmartFilterDescription<T> desc = new SmartFilterDescription<T>(filter, View, smartFilter, smartPostProcess);
				List.Filter = desc.CreateFilter();
			}
		}

		public override void Add(AdvisedValue value)
		{
			int r = value.Index;
			if (r < 0) throw new DDEException("Invalid idenitifier: {0}", value.Name);
			IColumn<T> column = View[value.ParamStr];
			if (column == null) throw new DDEException("Unknown column: {0}", value.ParamStr);
			base.Add(value);
			// Pads Rows with empty-named rows so that row r exists: Index 4 with two rows adds
			// rows 2, 3 and 4.
			CheckCapacity(r + 1);
			TableCell<T> _Cell = new TableCell<T>(value, column, false);
			Rows[r].Cells.Add(_Cell);
			_Cell.Refresh(r < List.Count ? List[r] : default(T));
		}

		public override void Remove(AdvisedValue value)
		{
			IColumn<T> column = View[value.ParamStr];
			if (column == null) return;
			int r = value.Index;
			if (r < 0 || r >= Rows.Count) return;
			// A fresh cell works as a search key because TableCell equality compares only the
			// advised value; the counter drops only if a cell was actually removed.
			TableCell<T> _Cell = new TableCell<T>(value, column, false);
			if (Rows[r].Cells.Remove(_Cell))
			{
				base.Remove(value);
			}
		}

		private void CheckCapacity(int Capacity)
		{
			for (int i = Rows.Count; i < Capacity; i++) Rows.Add(new TableRow<T>(string.Empty));
		}
	}
}
