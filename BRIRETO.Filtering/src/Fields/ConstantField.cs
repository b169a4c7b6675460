/*
 * Returns one fixed value for every item, so literals can appear wherever a field is expected; its
 * name is the value's text.
 */
namespace BRIRETO.Filtering.Fields
{
    public class ConstantField<T, TValue> : Field<T, TValue>
    {
        private readonly TValue _value;

        public ConstantField() : this(default(TValue))
        { }

        public ConstantField(TValue value)
        {
            this._value = value;
        }

        public override TValue Get(T item)
        {
            return this._value;
        }

        public override string Name => $"{this._value}";
    }
}
