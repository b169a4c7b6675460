/*
 * Provides the base for filter conditions, each of which pairs a field, an operation and
 * right-hand text and turns them into a Filter<T> through GetFilter. The typed subclass keeps the
 * field wrapper and routes GetFilter into CreateFilter, which concrete conditions implement along
 * with parsing RightExpression. The shared field provider resolves other fields by name or by
 * value type. Equality and hashing depend only on the ToString text.
 */
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;
using LanguageExt;

namespace BRIRETO.Filtering.Conditions
{

    public abstract class Condition<T> : ICondition<T>
    {
        protected internal FieldProvider<T> FieldProvider;

        protected Condition(FieldProvider<T> fieldProvider)
        {
            this.FieldProvider = fieldProvider;
        }

        public abstract IEnumerable<Operation> Operations { get; }
        public abstract Filter<T> GetFilter();


        public abstract string Field { get; }

        public abstract string RightExpression { get; set; }

        public virtual string ReadableExpression => RightExpression;

        /// <summary>
        /// Two conditions are equal when their text matches, e.g. both read "Price &gt; 10", even
        /// if they are different condition types.
        /// </summary>
        public override bool Equals(object obj)
        {
            return ToString() == obj?.ToString();
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }

        public abstract void SetDefaultValue(T prototype);

        public virtual Operation Operation { get; set; }

        /// <summary>
        /// Resolves the name through the provider and narrows it to TValue; an unknown name gives
        /// None.
        /// </summary>
        public virtual Option<Field<T, TValue>> LookupField<TValue>(string fieldName)
        {
            Option<IFieldWrapper<T>> res = this.FieldProvider.LookupField(fieldName);
            return res.Map(wrapper => wrapper.GetField<TValue>());
        }

        /// <summary>
        /// An empty readable expression is shown as "&lt;Empty&gt;" so the text never ends with a
        /// bare operator.
        /// </summary>
        public override string ToString()
        {
            return this.Field + " " + this.Operation.Text + " " +
                   (string.IsNullOrEmpty(this.ReadableExpression) ? "<Empty>" : this.ReadableExpression);
        }

        public abstract IEnumerable<IFieldWrapper<T>> GetOneTypeFieldHolders(bool includeThis);
    }

    public abstract class Condition<T, TValue> : Condition<T>
    {
        protected Condition(FieldProvider<T> fieldProvider, FieldWrapper<T, TValue> fieldWrapper) : base(fieldProvider)
        {
            this.FieldWrapper = fieldWrapper;
        }

        public override Filter<T> GetFilter()
        {
            return this.CreateFilter(this.FieldWrapper);
        }

        public override string Field => this.FieldWrapper.FullTitle;

        public FieldWrapper<T, TValue> FieldWrapper { get; }

        protected abstract Filter<T> CreateFilter(Field<T, TValue> left);

        public override IEnumerable<IFieldWrapper<T>> GetOneTypeFieldHolders(bool includeThis)
        {
            // Copies the matching fields into a new list, so removing this condition's own wrapper
            // leaves the provider's collection untouched.
            var holders = new List<IFieldWrapper<T>>(this.FieldProvider.OfValueType(typeof(TValue)));

            if (!includeThis)
            {
                holders.Remove(this.FieldWrapper);
            }

            return holders;
        }

        /// <summary>
        /// Seeds the expression with the prototype's current field value as text. A null prototype
        /// or a null value leaves the expression unchanged, and each subclass's setter decides how
        /// the text is parsed.
        /// </summary>
        public override void SetDefaultValue(T prototype)
        {
            if (prototype != null)
            {
                TValue tValue = this.FieldWrapper.Get(prototype);
                if (tValue != null)
                {
                    this.RightExpression = tValue.ToString();
                }
            }
        }
    }
}
