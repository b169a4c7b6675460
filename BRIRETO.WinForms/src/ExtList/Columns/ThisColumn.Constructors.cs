using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Styles;

namespace BRIRETO.WinForms.ExtList.Columns
{
    // The column over the item itself: a view's DefaultColumn (row colour, font, default order).
    public partial class ThisColumn<T>
    {
        private static readonly ThisField<T> Self = new ThisField<T>();

        public ThisColumn() : this(string.Empty, DefaultStyle) { }

        public ThisColumn(ColumnStyle<T> style) : this(string.Empty, style) { }

        public ThisColumn(IComparer<T> comparer) : this(string.Empty, new ColumnStyle<T>(comparer)) { }

        public ThisColumn(string title, ColumnStyle<T> style) : base(title, style ?? DefaultStyle, Self) { }
    }
}
