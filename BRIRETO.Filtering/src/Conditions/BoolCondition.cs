/*
 * Condition for a bool field. It offers a single "is" operation and becomes a filter that tests
 * the field's value for equality with Value, which RightExpression reads and writes as text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;

namespace BRIRETO.Filtering.Conditions
{
    public class BoolCondition<T> : Condition<T, bool>
    {

        [XmlSerializable]
        public bool Value = true;

        public BoolCondition(
            FieldProvider<T> fieldProvider,
            FieldWrapper<T, bool> field) : base(fieldProvider, field)
        {
        }

        /// <summary>
        /// Value is read once here, so a later change to Value needs a new filter.
        /// </summary>
        protected override Filter<T> CreateFilter(Field<T, bool> left) =>
            new FieldFilter<T, bool>(left, Filter<bool>.ValueFilter(Value));

        public override IEnumerable<Operation> Operations => new[] {Singleton<Is>.Instance};

        public override string RightExpression
        {
            get => Value.ToString();
            set
            {
                if (!string.IsNullOrEmpty(value)) Value = bool.Parse(value);
            }
        }

        private class Is : Operation
        {
            public override string Text => "is";
        }
    }
}
