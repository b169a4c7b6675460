/*
 * Filters items by a DateTime field against one stored date, using "<", ">" or a same-calendar-day
 * test. The right-hand text is parsed with the invariant culture into that stored value, and the
 * chosen operation builds the filter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;

namespace BRIRETO.Filtering.Conditions
{
	public class DateTimeCondition<T> : Condition<T, DateTime>
	{
		/// <summary>
		/// Starts at construction time, so a condition with no parsed expression compares against
		/// that moment.
		/// </summary>
		private DateTime _value = DateTime.Now;

		public DateTimeCondition(FieldProvider<T> fieldProvider, FieldWrapper<T, DateTime> field) : base(fieldProvider, field)
		{
		}

		protected override Filter<T> CreateFilter(Field<T, DateTime> left)
		{
			var comp = this.Operation as DateTimeOperation;
			// Yields null when the current operation is not one of this class's date operations.
			return comp?.GetFilter(left, this._value);
		}

		public override IEnumerable<Operation> Operations => new Operation[] { Singleton<Less>.Instance, Singleton<Greater>.Instance, Singleton<DateIs>.Instance };

		public override string RightExpression
		{
			get
			{
				return this._value.ToString(CultureInfo.InvariantCulture);
			}
			set
			{
				// Empty or unparseable text is ignored and the previous date is kept, so the
				// getter always returns a valid invariant-culture date string.
				if (!string.IsNullOrEmpty(value))
				{
					if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var parsed))
					{
						this._value = parsed;
					}
				}
			}
		}

		public abstract class DateTimeOperation : Operation
		{
			public abstract Filter<T> GetFilter(Field<T, DateTime> field, DateTime right);
		}

		public class Less : DateTimeOperation
		{
			public override string Text => "<";

			public override Filter<T> GetFilter(Field<T, DateTime> field, DateTime right)
			{
				// Wraps the date as a constant field on the right side; Greater differs only in
				// passing 1 instead of -1.
				return new FieldComparerFilter<T, DateTime>(field, new ConstantField<T, DateTime>(right), -1);
			}
		}

		public class Greater : Less
		{
			public override string Text => ">";
			public override Filter<T> GetFilter(Field<T, DateTime> field, DateTime right)
			{
				return new FieldComparerFilter<T, DateTime>(field, new ConstantField<T, DateTime>(right), 1);
			}
		}

		public class DateIs : DateTimeOperation
		{
			public override string Text => "date is";
			public override Filter<T> GetFilter(Field<T, DateTime> field, DateTime right)
			{
				return new FieldFilter<T, DateTime>(field, new DateFilter(right));
			}
		}

		private class DateFilter : Filter<DateTime>
		{
			private readonly DateTime _date;

			public DateFilter(DateTime date)
			{
				// Both sides are cut to midnight, so times of 09:00 and 17:30 on the same day both
				// match.
				this._date = date.Date;
			}
			public override bool Test(DateTime item)
			{
				return item.Date == this._date;
			}
		}
	}
}
