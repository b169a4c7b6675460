/*
 * Exposes the columns of list views as filterable fields. Each column that also implements
 * IFieldWrapper<T> is handed to the base field provider, and the lookups read that shared base
 * state back and narrow it to IColumn<T>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.WinForms.Filtering
{
    public class ColumnProvider<T> : FieldProvider<T>
    {
        public ColumnProvider(params ExtView<T>[] views)
        {
            foreach (var view in views)
            {
                Add(view);
            }
        }

        public void Add(IEnumerable<IColumn<T>> columns)
        {
            // Columns that do not implement IFieldWrapper<T> are skipped and never become fields.
            base.Add(columns.OfType<IFieldWrapper<T>>());
        }

        public void Add(ExtView<T> view)
        {
            Add(view.Columns);
        }

        public void Add<TView>() where TView : ExtView<T>, new()
        {
            Add(new TView());
        }

        public Option<IColumn<T>> LookupColumn(string title)
        {
            return LookupField(title).Cast<IFieldWrapper<T>, IColumn<T>>();
        }

        /// <summary>
        /// Null when the base provider's first field is not a column.
        /// </summary>
        public new IColumn<T>? First => base.First as IColumn<T>;

        public IEnumerable<IColumn<T>> GetColumns(Type type)
        {
            return OfValueType(type).OfType<IColumn<T>>();
        }

        public IEnumerable<IColumn<T>> Columns => All.OfType<IColumn<T>>();
    }
}
