/*
 * Registers column providers with the shared FieldFactory instance and fetches them back by item
 * type.
 */
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.WinForms.Filtering
{
    public static class ColumnProviders
    {
        public static ColumnProvider<T>? Get<T>()
        {
            // Returns null when the provider registered for T is not a ColumnProvider<T>.
            return FieldFactory.Instance.GetFieldProvider<T>() as ColumnProvider<T>;
        }

        public static void Register<T>(ExtView<T> extView)
        {
            // Wraps a single view in a new provider.
            Register(new ColumnProvider<T>(extView));
        }

        public static void Register<T>(ColumnProvider<T> provider)
        {
            FieldFactory.Instance.RegisterFieldProvider(provider);
        }
    }
}
