/*
 * Forwards text, color, writes, typed value, accessibility and filter conditions to a template
 * column. Its own title, style, field, parent and visibility come from the constructor, while the
 * width percent always comes from the template.
 */
using System.Drawing;
using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Styles;

namespace BRIRETO.WinForms.ExtList.Columns {
    public class IndirectColumn<T, TCol> : Column<T, TCol> {
        /// <summary>
        /// This overload takes no tooltip and is protected, for subclasses such as
        /// ConditionalColumn.
        /// </summary>
        protected IndirectColumn(string title, ColumnStyle<TCol> style, Field<T, TCol> field, Column<T, TCol> template, string parent, bool visibleByDefault) :
            base(title, style, field, parent, visibleByDefault, template.WidthPercent) {
            _template = template;
        }

        public IndirectColumn(string title, string tooltip, ColumnStyle<TCol> style, Field<T, TCol> field, Column<T, TCol> template, string parent, bool visibleByDefault) :
            base(title, tooltip, style, field, parent, visibleByDefault, template.WidthPercent) {
            _template = template;
        }

        public override string GetString(T item) {
            return _template.GetString(item);
        }

        public override Color GetColor(T item) {
            return _template.GetColor(item);
        }

        public override void SetString(T item, string value) {
            _template.SetString(item, value);
        }

        public override TCol Get(T item) {
            return _template.Get(item);
        }

        public override bool Accessible => _template.Accessible;

        /// <summary>
        /// Filters are built by the template, so filtering follows the template's rules even when
        /// this column's field differs.
        /// </summary>
        public override Condition<T> CreateCondition(FilterDescription<T> filterDescription) {
            return _template.CreateCondition(filterDescription);
        }

        private readonly Column<T, TCol> _template;
    }
}
