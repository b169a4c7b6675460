/*
 * Shows a column written for an inner item type as a column of an outer row type. Each read or
 * write first pulls the inner object out of the row through the outer field and then hands it to
 * the template column, so text, color, typed value, writes and accessibility all follow the
 * template.
 */
using System.Drawing;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Styles;

namespace BRIRETO.WinForms.ExtList.Columns {
    public class CompositeColumn<TOuter, T, TCol> : Column<TOuter, TCol> {
        public CompositeColumn(string title, string tooltip, ColumnStyle<TCol> style, Field<TOuter, T> outer, Column<T, TCol> template, string parent)
            : base(title, tooltip, style, template.Composite(outer), parent, template.VisibleByDefault) {
            _template = template;
            _field = outer;
        }

        public CompositeColumn(string title, ColumnStyle<TCol> style, Field<TOuter, T> outer, Column<T, TCol> template, string parent)
            : this(title, string.Empty, style, outer, template, parent) {
		}
		

        public override string GetString(TOuter item) {
            return _template.GetString(_field.Get(item));
        }

        public override Color GetColor(TOuter item) {
            return _template.GetColor(_field.Get(item));
        }

        public override void SetString(TOuter item, string value) {
            // The write goes to the object returned by the outer field, not to the row itself.
            _template.SetString(_field.Get(item), value);
        }

        public override TCol Get(TOuter item) {
            return _template.Get(_field.Get(item));
        }

        public override bool Accessible => _template.Accessible;

        private readonly Column<T, TCol> _template;
        private readonly Field<TOuter, T> _field;
    }
}
