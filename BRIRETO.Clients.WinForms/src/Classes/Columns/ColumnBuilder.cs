/*
 * Fluent builder that gathers a column's title, tooltip, default visibility, data access and
 * display style, and produces a Column from Build. Each setter either stores a value or forwards
 * to the shared ColumnStyleBuilder, then returns the same builder so calls can chain. Nothing is
 * assembled until Build, so the order of the calls does not matter, and a later call to the same
 * setter replaces an earlier one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Colors;
using BRIRETO.WinForms.ExtList.Columns;

namespace BRIRETO.Clients.WinForms.Classes.Columns
{
	public class ColumnBuilder<T, TCol>
	{
		private readonly string _title;
		protected ColumnStyleBuilder<TCol> StyleBuilder { get; } = new ColumnStyleBuilder<TCol>();
		private Field<T, TCol> _field;
		private Field<T, TCol>.ReadCallback _readCallback;
		private Field<T, TCol>.WriteCallback _writeCallback;
		private string _tooltip;
		private bool _visibleByDefault = true;
		private Predicate<T> _condition;

		public ColumnBuilder(string title)
		{
			_title = title;
		}

		public Column<T, TCol> Build()
		{
			// The style is built at this point, so every style call made before Build is included.
			// A set condition wraps the column through CreateConditional.
			var column = new Column<T, TCol>(_title, _tooltip, StyleBuilder.Build(), BuildField(), String.Empty, _visibleByDefault);
			if (_condition != null)
				return column.CreateConditional(_condition) as Column<T, TCol>;
			return column;
		}

		/// <summary>
		/// An explicit Field takes precedence over the callbacks. Otherwise the field is read-only
		/// unless a write callback was given.
		/// </summary>
		private Field<T, TCol> BuildField()
		{
			return _field ?? (_writeCallback == null 
				? Field<T, TCol>.Create(_readCallback) 
				: Field<T, TCol>.Create(_readCallback, _writeCallback));
		}

		public ColumnBuilder<T, TCol> Read(Field<T, TCol>.ReadCallback callback)
		{
			_readCallback = callback;
			return this;
		}

		public ColumnBuilder<T, TCol> Write(Field<T, TCol>.WriteCallback callback)
		{
			_writeCallback = callback;
			return this;
		}

		public ColumnBuilder<T, TCol> Field(Field<T, TCol> field)
		{
			_field = field;
			return this;
		}

		public ColumnBuilder<T, TCol> InvisibleByDefault()
		{
			_visibleByDefault = false;
			return this;
		}

		/// <summary>
		/// Gives the style a comparer that sorts cells by the key extracted from each value.
		/// </summary>
		public ColumnBuilder<T, TCol> Key<TKey>(Func<TCol, TKey> getKey)
		{
			StyleBuilder.WithComparer(getKey);
			return this;
		}

		public ColumnBuilder<T, TCol> Format(Func<TCol, String> getText)
		{
			StyleBuilder.WithFormat(getText);
			return this;
		}

		/// <summary>
		/// Formats with thousands separators and two decimals, e.g. 1234.5 shows as "1,234.50".
		/// MoneyColorer chooses the colour, starting from the system window text colour.
		/// </summary>
		public ColumnBuilder<T, TCol> WithMoneyStyle()
		{
			StyleBuilder
				.WithFormat("#,0.00")
				.WithColorer(new MoneyColorer<TCol>(SystemColors.WindowText));
			return this;
		}

		public ColumnBuilder<T, TCol> WithColorer(Func<TCol, Color> getColor)
		{
			StyleBuilder.WithColorer(new GenericColorer<TCol>(getColor));
			return this;
		}

		public ColumnBuilder<T, TCol> RightAligned()
		{
			StyleBuilder.WithAlignment(HorizontalAlignment.Right);
			return this;
		}

		public ColumnBuilder<T, TCol> WithTooltip(string tooltip)
		{
			_tooltip = tooltip;
			return this;
		}

		public ColumnBuilder<T, TCol> WithCondition(Predicate<T> condition)
		{
			_condition = condition;
			return this;
		}
	}
}
