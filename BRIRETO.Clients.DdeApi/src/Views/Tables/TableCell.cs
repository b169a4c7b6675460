/*
 * Writes one column value of an item into an advised DDE value, as a placeholder, a raw double or
 * a culture-converted string; two cells are equal when their advised values are.
 */
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using System;

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	internal class TableCell<T>
	{
		private readonly IColumn<T> _column;

		private readonly AdvisedValue _advisedValue;

		private readonly bool _rawValue;

		public TableCell(AdvisedValue advisedValue, IColumn<T> column, bool rawValue)
		{
			_advisedValue = advisedValue;
			_column = column;
			_rawValue = rawValue;
		}

		public void Refresh(T item)
		{
			if (item == null)
			{
				// A null item shows "0" for numeric-like value types, and a blank for enums,
				// TimeSpan, DateTime and reference types.
				_advisedValue.Data = _column.Type.IsValueType && (!_column.Type.IsEnum) && (_column.Type != typeof(TimeSpan)) && (_column.Type != typeof(DateTime))? "0": " ";
			}
			else
			{
				// A raw double skips the column's own formatting and is written with DDECulture;
				// if no double field exists, the formatted path is used.
				if (_rawValue && _column.Type == typeof(double))
				{
					Field<T, double>? field = _column.GetField<double>();
					if (field != null)
					{
						_advisedValue.Data = field.Get(item).ToString(Manager.DDECulture);
						return;
					}
				}
				_advisedValue.Data = Manager.CultureConvert(_column.GetString(item));
			}
		}

		public override bool Equals(object obj)
		{
			if (base.Equals(obj)) return true;
			return (obj is TableCell<T>) && _advisedValue.Equals((obj as TableCell<T>)?._advisedValue);
		}

		public override int GetHashCode()
		{
			return _advisedValue.GetHashCode();
		}
	}
}
