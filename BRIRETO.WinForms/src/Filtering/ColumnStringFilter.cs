/*
 * Filters items by turning one column's value into a string and testing that string with an inner
 * string filter. The wrapper owns the inner filter. It disposes it with itself and negates through
 * it.
 */
using System.Data;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ExtList.Columns;

namespace BRIRETO.WinForms.Filtering
{
    public class ColumnStringFilter<T> : Filter<T>
    {
        private readonly IColumn<T> m_Column;
        private readonly Filter<string> m_Filter;
        
        public ColumnStringFilter(IColumn<T> column, string search, bool anywhere) :
            this(column, new SearchFilter<string>(search, anywhere))
        {
        }
        
        /// <summary>
        /// The inner filter is disposed before the base so the wrapper releases what it owns first.
        /// </summary>
        public override void Dispose()
        {
            this.m_Filter.Dispose();
            base.Dispose();
        }
        
        public ColumnStringFilter(
            IColumn<T> column,
            Filter<string> filter)
        {
            this.m_Column = column;
            this.m_Filter = filter;
        }

        public override bool Test(T item)
        {
            // Only the string form of the column value is tested, not the typed value.
            return this.m_Filter.Test(this.m_Column.GetString(item));
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", this.m_Column, this.m_Filter);
        }

        public override Filter<T> Negate()
        {
            // Keeps the same column and wraps the inner filter's Negate result.
            return new ColumnStringFilter<T>(this.m_Column, this.m_Filter.Negate());
        }
    }
}
