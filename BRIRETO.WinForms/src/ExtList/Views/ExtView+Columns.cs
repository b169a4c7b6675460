/*
 * Nested column type for ExtView<T> that fixes the row type to the view's T, so columns are
 * declared with only the column value type. Each constructor passes its arguments unchanged to
 * Columns.Column<T, TCol>.
 */
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;

namespace BRIRETO.WinForms.ExtList.Views {
    public partial class ExtView<T> {
        /// <summary>
        /// It takes one type argument, so the two-argument Column&lt;T, TSub&gt; used in ExtView
        /// still names the general column class.
        /// </summary>
        public class Column<TCol> : Columns.Column<T, TCol> {
            public Column(string title, Field<T, TCol> field) : base(title, field) { }
            public Column(string title, Field<T, TCol>.ReadCallback readCallback) : base(title, readCallback) { }
            public Column(string title, Field<T, TCol>.ReadCallback readCallback, bool visibleByDefault) : base(title, readCallback, visibleByDefault) { }
            public Column(string title, ColumnStyle<TCol> style, Field<T, TCol>.ReadCallback readCallback) : base(title, style, readCallback) { }
            public Column(string title, ColumnStyle<TCol> style, Field<T, TCol> field) : base(title, style, field) { }
            public Column(string title, ColumnStyle<TCol> style, Field<T, TCol>.ReadCallback readCallback, bool visibleByDefault) : base(title, style, readCallback, visibleByDefault) { }
            public Column(string title, string tooltip, ColumnStyle<TCol> style, Field<T, TCol>.ReadCallback readCallback, bool visibleByDefault) : base(title, tooltip, style, readCallback, visibleByDefault) { }
            public Column(string title, ColumnStyle<TCol> style, Field<T, TCol>.ReadCallback readCallback, int widthPercent) : base(title, style, readCallback, widthPercent) { }
            public Column(string title, Field<T, TCol>.ReadCallback readCallback, int widthPercent) : base(title, readCallback, widthPercent) { }
        }
    }
}
