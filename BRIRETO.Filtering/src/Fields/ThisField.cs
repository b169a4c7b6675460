namespace BRIRETO.Filtering.Fields
{
    /// <summary>
    /// Field that returns object representing itself
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ThisField<T> : Field<T, T>
    {
        public override T Get(T item) => item;

        public override string Name => "item";
    }
}
