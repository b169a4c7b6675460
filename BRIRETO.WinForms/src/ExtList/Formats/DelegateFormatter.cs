/*
 * Formats through a caller-supplied function. Null items return an empty string, so the function
 * is never called with null.
 */
using System;

namespace BRIRETO.WinForms.ExtList.Formats {
    public class DelegateFormatter<T> : Formatter<T> {
        public DelegateFormatter(Func<T, string> getString) {
            _getString = getString;
        }

        public override string Format(T item) {
            return item == null ? "" : _getString(item);
        }

        private readonly Func<T, string> _getString;
    }
}
