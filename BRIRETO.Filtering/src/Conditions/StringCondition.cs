/*
 * Filters items by matching a field's text against RightExpression using equality, containment,
 * prefix, or membership in a comma-separated list. The selected StringOperation turns the
 * expression into a filter on the field value, and FieldFilter applies it to each item's field.
 */
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;


namespace BRIRETO.Filtering.Conditions
{
	public class StringCondition<T, TValue> : Condition<T, TValue>
	{
		public override string RightExpression { get; set; } = string.Empty;

		public StringCondition(FieldProvider<T> fieldProvider, FieldWrapper<T, TValue> field, bool allowEmptyValue) : base(fieldProvider, field)
		{
			this.AllowEmptyValue = allowEmptyValue;
		}

		protected override Filter<T> CreateFilter(Field<T, TValue> left)
		{
			var op = this.Operation as StringOperation;
			var rightFilter = op?.GetFilter(this.RightExpression);

			// An operation that is not a StringOperation leaves the right filter null.
			return new FieldFilter<T, TValue>(left, rightFilter);
		}

		public override IEnumerable<Operation> Operations => new Operation[] { Singleton<Equals_>.Instance, Singleton<NotEquals_>.Instance, Singleton<Contains>.Instance, Singleton<StartsWith>.Instance, Singleton<OneOf>.Instance, Singleton<DoesntContain>.Instance };

		public abstract class StringOperation : Operation
		{
			public abstract Filter<TValue> GetFilter(string expr);
		}

		/// <summary>
		/// These empty subclasses let callers tell object comparisons from text searches by type.
		/// </summary>
		public abstract class StringObjectOperation : StringOperation { }
		public abstract class StringSearchOperation : StringOperation { }


		public class Contains : StringSearchOperation
		{

			public override string Text => "contains";

			public override Filter<TValue> GetFilter(string expr)
			{
				// The true flag sets containment apart from StartsWith, which passes false to the
				// same SearchFilter.
				return new SearchFilter<TValue>(expr, true);
			}
		}

		public class DoesntContain : Contains
		{
			public override string Text => "doesn't contain";

			public override Filter<TValue> GetFilter(string expr)
			{
				return base.GetFilter(expr).Negate();
			}
		}

		public class StartsWith : StringSearchOperation
		{
			public override string Text => "starts with";

			public override Filter<TValue> GetFilter(string expr)
			{
				return new SearchFilter<TValue>(expr, false);
			}
		}

		public class Equals_ : StringObjectOperation
		{
			/// <summary>
			/// Name is set here because equality compares Name and the class name has a trailing
			/// underscore.
			/// </summary>
			public override string Name => "Equals";
			public override string Text => "=";

			public override Filter<TValue> GetFilter(string expr)
			{
				return new StringEqualFilter<TValue>(expr);
			}
		}

		public class NotEquals_ : StringObjectOperation
		{
			public override string Name => "Not Equals";
			public override string Text => "!=";

			public override Filter<TValue> GetFilter(string expr)
			{
				return new StringEqualFilter<TValue>(expr).Negate();
			}
		}

		public class OneOf : StringObjectOperation
		{

			public override string Text => "is one of";

			public override Filter<TValue> GetFilter(string expr)
			{
				// "a, b ,c" yields ["a", "b", "c"]; an empty expression yields one empty entry.
				string[] array = expr.Split(',');
				for (int i = 0; i < array.Length; i++)
				{
					array[i] = array[i].Trim();
				}

				return new StringListFilter<TValue>(array);
			}
		}

		public override string ReadableExpression
		{
			get
			{
				// Non-empty text is wrapped in double quotes. Empty text falls back to the base,
				// and Condition.ToString then shows it as "<Empty>".
				if (!string.IsNullOrEmpty(this.RightExpression))
				{
					return "\"" + this.RightExpression + "\"";
				}

				return base.ReadableExpression;
			}
		}

		public bool AllowEmptyValue { get; }
	}
}
