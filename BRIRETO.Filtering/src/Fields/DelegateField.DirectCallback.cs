using BRIRETO.Common.Validation;
using JetBrains.Annotations;

namespace BRIRETO.Filtering.Fields
{
    /// <summary>
    /// Field, which uses callbacks directly to access value
    /// </summary>
    /// <typeparam name="T">Parent type</typeparam>
    /// <typeparam name="TValue">Field type</typeparam>
    [PublicAPI]
    public partial class DelegateField<T, TValue> : Field<T, TValue>
    {
        public override TValue Get(T item) => ReadCallback(item);
    }
}
