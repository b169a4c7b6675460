/*
 * Base formatter that is also a string-valued field. Get is sealed and routes to Format, so
 * subclasses change only Format or Parse.
 */
using System.ComponentModel;
using BRIRETO.Filtering.Fields;

namespace BRIRETO.WinForms.ExtList.Formats {
    public class Formatter<T> : Field<T, string> {
        public sealed override string Get(T item) {
            return Format(item);
        }

        public virtual string Format(T item) => Format_(item);

        public static string Format_(T item) {
            return item != null ? item.ToString() : string.Empty;
        }

        public virtual T Parse(string item) {
            // Parsing uses T's TypeDescriptor converter, which throws when it cannot convert the
            // text.
            return (T) TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(item);
        }

        /// <summary>
        /// Lets a format string such as "#,0.00" stand wherever a formatter is expected.
        /// </summary>
        public static implicit operator Formatter<T>(string format) {
            return new StringFormatter<T>(format);
        }
    }
}
