/*
 * Chains two fields so that a value is reached through an intermediate object: the outer field
 * gets that object from the item, and the inner field reads or writes on it.
 */
namespace BRIRETO.Filtering.Fields
{
    public class CompositeField<T, TConnection, TValue> : Field<T, TValue>
    {
        private readonly Field<T, TConnection> _outer;
        private readonly Field<TConnection, TValue> _inner;

        public CompositeField(Field<T, TConnection> outer, Field<TConnection, TValue> inner)
        {
            this._outer = outer;
            this._inner = inner;
        }

        public override TValue Get(T item)
        {
            return this._inner.Get(this._outer.Get(item));
        }

        public override void Set(T item, TValue value)
        {
            this._inner.Set(this._outer.Get(item), value);
        }

        /// <summary>
        /// The name is the dotted path, such as "Owner.Name".
        /// </summary>
        public override string Name => this._outer.Name + '.' + this._inner.Name;
    }
}
