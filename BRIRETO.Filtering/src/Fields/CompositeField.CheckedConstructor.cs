using System;
using BRIRETO.Common.Validation;

namespace BRIRETO.Filtering.Fields
{
    /// <summary>
    /// Composite field helper-class, which allows external objects to access internal values
    /// </summary>
    /// <typeparam name="TParent">Outer type</typeparam>
    /// <typeparam name="T">Inner type</typeparam>
    /// <typeparam name="TValue">Value of composite field</typeparam>
    public partial class CompositeField<TParent, T, TValue> : Field<TParent, TValue>
    {
        public override TValue Get(TParent item) => InnerField.Get(ParentField.Get(item));

        public CompositeField(Field<TParent, T> parentField, Field<T, TValue> innerField) {
            ParentField = parentField ?? throw new ArgumentNullException("parentField");
            InnerField = innerField ?? throw new ArgumentNullException("innerField");
        }
    }
}
