/*
 * Applies a .NET format string to items through string.Format.
 */
namespace BRIRETO.WinForms.ExtList.Formats {
    public class StringFormatter<T> : Formatter<T> {
        public StringFormatter() : this(string.Empty) { }

        public StringFormatter(string format) {
            // An empty format gives "{0}". Otherwise "N2", for example, becomes "{0:N2}", a
            // composite format item.
            _format = format == string.Empty ? "{0}" : "{0:" + format + "}";
        }

        public override string Format(T item) {
            return string.Format(_format, item);
        }

        private readonly string _format;
    }
}
