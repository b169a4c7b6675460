/*
 * A FieldProvider that can also be enumerated over its fields, so views can be built from field
 * lists and nested. AddView lifts every field of a sub-view into this view through a parent field.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Filtering.Fields;

namespace BRIRETO.Domain.Liquidation.Views
{
    public class View<T> : FieldProvider<T>, IEnumerable<IFieldWrapper<T>>
    {
        public IEnumerator<IFieldWrapper<T>> GetEnumerator()
        {
            // This enumerates the live Fields list, so adding fields during enumeration makes the
            // enumerator throw.
            return Fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public View(params IFieldWrapper<T>[] fields)
        {
            AddFields(fields);
        }

        public void AddView<TSub>(FieldWrapper<T, TSub> field, View<TSub> view)
        {
            AddFields(
                view.Select(v => v.GetComposite(field))
                );
        }

        public void AddFields(params IFieldWrapper<T>[] fields)
        {
            AddFields(fields.AsEnumerable());
        }

        public void AddFields(IEnumerable<IFieldWrapper<T>> fields)
        {
            Fields.AddRange(fields);
        }
    }
}
