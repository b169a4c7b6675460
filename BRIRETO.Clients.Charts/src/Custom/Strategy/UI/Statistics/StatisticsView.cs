/*
 * Builds the list controls that show strategy statistics in an inverse list view, plus a percent
 * column type. When each row item is built, its title is looked up in the column view: unknown or
 * string-typed columns become bold header rows, and other columns become indented rows labelled
 * with their localized title. PercentColumn renders a double with three decimals and a trailing
 * percent sign.
 */
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI.Statistics
{
    class StatisticsExtList : BRIRETO.WinForms.ExtList.ExtList<Stats.Statistics>
    {
    }

    class StatisticsExtListView : StatisticsExtListViewT<Stats.Statistics, StatisticsExtList, StatisticsExtView>
    {
    }

    class StatisticsExtListViewT<T, TExtList, TExtView> : InverseListView<T, TExtList, TExtView>
        where T : class
        where TExtList : BRIRETO.WinForms.ExtList.BaseExtList<T>, new()
        where TExtView : ExtView<T>, new()
    {
        protected override ListViewItem GetListViewItem(InverseColumnState state)
        {
            // A null state still yields an empty item, so the caller always gets a ListViewItem
            // back.
            if (state is null) return new ListViewItem();
            var item = base.GetListViewItem(state);
            var column = ColumnView[state.Title];
            // A title with no matching column is treated like a string column and is shown bold
            // rather than being relabelled.
            if (column is null || column.Type == typeof(string))
                item.Font = Tools.CreateNewFont(Font, System.Drawing.FontStyle.Bold);
            else
                item.Text = "   " + column.LocalizedTitle;
            return item;
        }
    }

    class PercentColumn<T> : Column<T, double>
    {
        public PercentColumn(string title, ReadCallback readCallback)
            : base(title, readCallback)
        {
        }

        public override string GetString(T item)
        {
            // For example, 12.3456 is shown as "12.346%", and 1234.5 as "1,234.500%".
            return $"{Get(item).ToString("#,0.000")}%";
        }
    }
}
