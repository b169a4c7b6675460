/*
 * Filters items whose enum field is, or is not, in a chosen set of values. The right-hand text is
 * a comma-separated list parsed into the sorted Values list, and "Any" or empty text stands for an
 * empty list. The operation then builds a list filter from Values, and FlagCondition reuses this
 * parsing with its own operations.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;

namespace BRIRETO.Filtering.Conditions
{
    public class EnumCondition<T, TEnum> : Condition<T, TEnum>
    {
        private const string Any = "Any";

        [XmlSerializable]
        public readonly List<TEnum> Values = new List<TEnum>();

        public EnumCondition(FieldProvider<T> fieldProvider, FieldWrapper<T, TEnum> field) : base(fieldProvider, field)
        {
        }

        protected override Filter<T> CreateFilter(Field<T, TEnum> left)
        {
            var op = this.Operation as EnumOperation;
            // The operation supplies only the test on the enum value; FieldFilter applies it to
            // the value read through the field.
            return new FieldFilter<T, TEnum>(left, op?.Create(this.Values));
        }

        public override IEnumerable<Operation> Operations => new Operation[] { Singleton<Is>.Instance, Singleton<IsNot>.Instance };

        public override string RightExpression
        {
            get
            {
                // An empty list and a list holding every enum value both read back as "Any".
                if (this.IsAny)
                {
                    return Any;
                }

                string res = string.Empty;
                foreach (TEnum v in this.Values)
                {
                    // Builds "A, B, " and then drops the trailing separator, which gives "A, B".
                    res += v + ", ";
                }

                return res.Substring(0, res.Length - 2);
            }
            set
            {
                // Clearing first makes every assignment replace the selection instead of adding to
                // it.
                this.Values.Clear();
                if (value == Any)
                {
                    return;
                }

                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // For "B , A", each part is trimmed and parsed, and the list is sorted to [A, B],
                // so the same selection gives the same text in any input order.
                string[] exprs = value.Split(',');
                foreach (string val in exprs)
                {
                    var v = GFEnum<TEnum>.Parse(val.Trim());
                    this.Values.Add(v);
                }

                this.Values.Sort();
            }
        }

        private bool IsAny
        {
            get { return this.Values.Count == 0 || GFEnum<TEnum>.GetValues().Length == this.Values.Count; }
        }

        protected virtual IEnumerable<TEnum> PossibleCases => GFEnum<TEnum>.GetValues();

        protected abstract class EnumOperation : Operation
        {
            public abstract Filter<TEnum> Create(List<TEnum> values);
        }

        private class Is : EnumOperation
        {
            public override Filter<TEnum> Create(List<TEnum> values)
            {
                // An empty selection gives NoFilter instead of a list filter.
                if (values.Count == 0)
                {
                    return NoFilter<TEnum>.Instance;
                }

                return new ListFilter<TEnum>(values);
            }

            public override string Text => "is";
        }

        private class IsNot : Is
        {
            public override Filter<TEnum> Create(List<TEnum> values)
            {
                // Negates whatever Is builds, including the NoFilter for an empty selection.
                return base.Create(values).Negate();
            }

            public override string Text => "is not";
        }
    }
}
