/*
 * Holds an ordered list of field wrappers for one element type, with lookup by full title and
 * selection by value type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LanguageExt;

namespace BRIRETO.Filtering.Fields
{
    public class FieldProvider<T>
    {
        protected List<IFieldWrapper<T>> Fields { get; } = new List<IFieldWrapper<T>>();

        public IList<IFieldWrapper<T>> All => Fields;

        public void Add(IEnumerable<IFieldWrapper<T>> fieldHolders) {
            Fields.AddRange(fieldHolders);
        }

        /// <summary>
        /// Both sides are trimmed, so surrounding spaces are ignored. Yields the first match or
        /// none.
        /// </summary>
        public Option<IFieldWrapper<T>> LookupField(string title) => Fields
            .OptionFind(column => column.FullTitle.Trim() == title.Trim());

        public IFieldWrapper<T> First => Fields[0];

        /// <summary>
        /// A null type returns every field.
        /// </summary>
        public IEnumerable<IFieldWrapper<T>> OfValueType(Type type) => Fields
            .Where(holder => type == null || holder.Type == type);
    }
}
