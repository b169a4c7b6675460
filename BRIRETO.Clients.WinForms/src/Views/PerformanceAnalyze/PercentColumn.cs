/*
 * Renders a double column as percent text, with thousands grouping and three decimals.
 */
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;

namespace BRIRETO.Clients.WinForms.Views.PerformanceAnalyze
{
    class PercentColumn<T> : Column<T, double>
    {
        public PercentColumn(string title, Field<T, double>.ReadCallback readCallback) : base(title, readCallback)
        {
        }

        public override string GetString(T item)
        {
            // The % sign is literal text and does not scale the value: 12.3456 shows as "12.346%".
            return $"{Get(item):#,0.000}%";

        }
    }
}
