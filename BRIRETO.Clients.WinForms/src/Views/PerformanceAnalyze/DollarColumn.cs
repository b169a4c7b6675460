/*
 * Shows a money column's value as dollar text with thousands separators and two decimals, so
 * 1234.5 reads "$ 1,234.50".
 */
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Views.PerformanceAnalyze
{
    class DollarColumn<T> : MoneyColumn<T>
    {
        public DollarColumn(string title, ReadCallback field) : base(title, field)
        { }

        public override string GetString(T item)
        {
            return Get(item).ToString("$ #,0.00");
        }
    }
}
