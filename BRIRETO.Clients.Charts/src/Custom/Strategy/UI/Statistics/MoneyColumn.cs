/*
 * A double column with the shared MoneyStyle that shows dollar amounts with two decimals. For
 * example, with US-style separators 1234.5 shows as $ 1,234.50.
 */
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI.Statistics
{
    internal class MoneyColumn<T> : Column<T, double>
    {
        public MoneyColumn(string title, Field<T, double>.ReadCallback readCallback) : base(title, Singleton<MoneyStyle>.Instance, readCallback) { }

        public override string GetString(T item) { return Get(item).ToString("$ #,0.00"); }
    }
}
