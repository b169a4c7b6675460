namespace BRIRETO.Filtering.Fields
{
    /// <summary>
    /// A field that returns null
    /// </summary>
    /// <typeparam name="T"> Object type from which value is obtained </typeparam>
    /// <typeparam name="TValue"> Field value type </typeparam>
    public class NoField<T, TValue> : Field<T, TValue>
    {
        public NoField() {
        }

        public override TValue Get(T item) => default(TValue);

        public override string Name => "NULL";
    }
}
