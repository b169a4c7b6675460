/*
 * Shows the Localize text of an item, or an empty string for null.
 */
using BRIRETO.WinForms.Classes;

namespace BRIRETO.WinForms.ExtList.Formats {
    [Localized]
    public class LocalizedFormatter<T> : Formatter<T> {
        public override string Format(T item) => item != null ? item.Localize() : string.Empty;
    }
}
