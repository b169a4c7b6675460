/*
 * Wraps an existing column so that rows failing the predicate show an empty string and return the
 * type's default value (0 for numbers, null for references). Title, style, field, parent and
 * visibility are copied from the wrapped column.
 */
using System;

namespace BRIRETO.WinForms.ExtList.Columns {
    public class ConditionalColumn<T, ColT> : IndirectColumn<T, ColT> {
        public ConditionalColumn(Column<T, ColT> original, Predicate<T> condition)
            : base(original.Title, original.Style, original.GetField<ColT>(), original, original.Parent, original.VisibleByDefault) {
            _condition = condition;
        }

        public override string GetString(T item) {
            return _condition(item) ? base.GetString(item) : string.Empty;
        }

        public override ColT Get(T item) {
            return _condition(item) ? base.Get(item) : default(ColT);
        }

        private readonly Predicate<T> _condition;
    }
}
