/*
 * Keeps the ordered columns of a list view over rows of type T. Columns are added directly or by
 * composing another view's columns behind a column that reaches a sub-object. Every addition goes
 * through Transform, which by default makes titles unique by appending spaces. The indexer finds a
 * column by title, ignoring leading whitespace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.WinForms.ExtList.Columns;
using System.Windows.Forms;

namespace BRIRETO.WinForms.ExtList.Views {
	public partial class ExtView<T> {
		/// <summary>
		/// Subclasses can override this; here it is always false.
		/// </summary>
		public virtual bool UnchangingOrder => false;

		/// <summary>
		/// Uses a fresh ThisColumn as the default column, with no other columns.
		/// </summary>
		public ExtView() : this(new ThisColumn<T>()) { }

		public List<IColumn<T>> Columns { get; } = new List<IColumn<T>>();

		public ExtView(ThisColumn<T> defaultColumn, params IColumn<T>[] columns) {
			DefaultColumn = defaultColumn;
			AddColumns(columns);
		}

		public ThisColumn<T> DefaultColumn { get; set; }

		public void AddView(ExtView<T> view) {
			// This uses the shared singleton ThisColumn, not DefaultColumn.
			AddView(Singleton<ThisColumn<T>>.Instance, view);
		}

		public void AddView<TSub>(Column<T, TSub> col, ExtView<TSub> view) {
			AddView(col, view, false);
		}

		public void AddView<TSub>(Column<T, TSub> col, ExtView<TSub> view, bool excludeThisField) {
			// With excludeThisField set, the sub-view's ThisColumn entries are dropped, so the
			// sub-object's whole-value column is not added.
			Columns.AddRange(
				excludeThisField ? Filter(Compose(col, view.Columns.Filter(o => !(o is ThisColumn<TSub>)))) : Filter(Compose(col, view.Columns)));
		}

		public void AddColumns(params IColumn<T>[] columns) {
			Columns.AddRange(Filter(columns));
		}

		public void AddColumns(IEnumerable<IColumn<T>> columns) {
			Columns.AddRange(Filter(columns));
		}

		public void InsertColumns(int index, params IColumn<T>[] columns) {
			// An index past the last column appends. An index equal to Count-1 still inserts
			// before the last column.
			if (index > Columns.Count - 1) {
				AddColumns(columns);
				return;
			}
			Columns.InsertRange(index, Filter(columns));
		}

		public void RemoveColumns(params string[] names) {
			foreach (var name in names) {
				// Titles must match exactly, so a copy renamed with trailing spaces is kept.
				Columns.RemoveAll(c => c.Title == name);
			}
		}

		/// <summary>
		/// Only leading spaces are trimmed, so "Price" does not find "Price ". The result is null
		/// when nothing matches.
		/// </summary>
		public IColumn<T> this[string title] => Columns.Find(col => col.Title.TrimStart() == title.TrimStart());

		private IEnumerable<IColumn<T>> Compose<SubT>(Column<T, SubT> col, IEnumerable<IColumn<SubT>> columns) {
			return columns.Select(c => c.GetComposite(col));
		}

		/// <summary>
		/// This runs lazily: each column is transformed as the list consumes it, and a null result
		/// leaves that column out.
		/// </summary>
		private IEnumerable<IColumn<T>> Filter(IEnumerable<IColumn<T>> list) {
			foreach (var c in list) {
				var d = Transform(c);
				if (d != null) {
					yield return d;
				}
			}
		}

		protected virtual IColumn<T> Transform(IColumn<T> col) {
			if (Columns.Find(c => c.Title == col.Title) == null) return col;
			// Recursion keeps appending until the title is free: "Price" taken gives "Price ", and
			// if that is taken too, "Price  ".
			return Transform(col.Rename(col.Title + " "));
		}

		public virtual void SortColumns() {
			// string.CompareTo compares using the current culture.
			Columns.Sort((c1, c2) => c1.Title.CompareTo(c2.Title));
		}

		public virtual void SortColumnsFull() {
			Columns.Sort((c1, c2) => c1.FullTitle.CompareTo(c2.FullTitle));
		}

		/// <summary>
		/// Shared singleton ThisColumn, the same instance that AddView(view) uses.
		/// </summary>
		protected static ThisColumn<T> ThisColumn = Singleton<ThisColumn<T>>.Instance;
	}
}
