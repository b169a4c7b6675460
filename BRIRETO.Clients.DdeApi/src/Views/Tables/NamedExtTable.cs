/*
 * Runs a table whose rows are looked up by name through the abstract Find, with Rows and List kept
 * parallel so that row r shows item r. Add resolves a name and adds a cell to that item's row,
 * creating the row and the item together when needed. Remove deletes a cell and drops the row once
 * it is empty. A completed login rebuilds the list from the row names.
 */
using System;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	internal abstract class NamedExtTable<T, ListT, ViewT> : ExtTable<T, ListT, ViewT> where T : class where ListT : BRIRETO.WinForms.ExtList.BaseExtList<T>, new() where ViewT : ExtView<T>, new()
	{
		#region Abstract Methods
		protected abstract Option<T> Find(string id);
        #endregion
		#region Class Lifetime
        private readonly ILoginCompleteEvent _onLoginCompleteEvent;

        protected NamedExtTable(string name, ILoginCompleteEvent onLoginCompleteEvent) : base(name)
		{
			_onLoginCompleteEvent = onLoginCompleteEvent;
			_onLoginCompleteEvent.LoginCompleted += GlobalLoginCompleted;
		}

		public override void Dispose()
		{
			_onLoginCompleteEvent.LoginCompleted -= GlobalLoginCompleted;
			base.Dispose();
		}
		#endregion
		#region Private Methods
        private void GlobalLoginCompleted(ITalriTia a, GFApiEventArgs __)
		{
			OnLoginComplete();
		}

		protected virtual void OnLoginComplete()
		{
			List.Clear();
			// Each row name is resolved again; a name that no longer resolves removes its row, and
			// i-- keeps the loop from skipping the row that slides into its place.
			for (int i = 0; i < Rows.Count; i++) Find(Rows[i].Name).Match(item =>
            {
                List.Add(item);
            }, () =>
            {
                Rows.RemoveAt(i);
                i--;
            });
		}
		#endregion
		#region ITable members

		public override void Add(AdvisedValue value)
		{
			Find(value.Name).Match( item => 
			{
				Add(item, value.ParamStr, value, value.Name);
			}, () =>
			{
				throw new DDEException("Unknown identifier: {0}", value.Name);
			}
             );
		}

		public void Add(T item, string columnName, AdvisedValue value, string name)
		{
			// A "?v" suffix asks for the raw value: "Price?v" looks up column "Price" with
			// rawValue set to true.
			bool rawValue = columnName.EndsWith("?v");
			if (rawValue)
			{
				columnName = columnName.Substring(0, columnName.Length - 2);
			}
			IColumn<T>? column = View[columnName];
			if (column == null)
			{
				throw new DDEException("Unknown column: {0}", value.ParamStr);
			}
			base.Add(value);
			// The item's list position is its row index, because Add and Remove always change both
			// collections together.
			int r = List.IndexOf(item);
			TableRow<T> row;
			if (r == -1)
			{
				row = new TableRow<T>(name);
				Rows.Add(row);
				List.Add(item);
			}
			else
			{
				row = Rows[r];
			}
			TableCell<T> _Cell = new TableCell<T>(value, column, rawValue);
			row.Cells.Add(_Cell);
			_Cell.Refresh(item);
		}

        public override void Remove(AdvisedValue value)
        {
            Find(value.Name).IfSome(item =>
            {
				int r = List.IndexOf(item);
				if (r < 0 || r >= Rows.Count) return;
				// No column is needed for removal, because cells compare by advised value only.
				TableCell<T> _Cell = new TableCell<T>(value, null, false);
				if (!Rows[r].Cells.Remove(_Cell)) return;
				base.Remove(value);
				if (Rows[r].Cells.Count == 0)
				{
					List.RemoveAt(r);
					Rows.RemoveAt(r);
				}
			});
		}
		#endregion
	}
}
