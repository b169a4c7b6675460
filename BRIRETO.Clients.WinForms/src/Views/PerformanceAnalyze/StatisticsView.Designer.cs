using BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;
using System;

namespace BRIRETO.Clients.WinForms.Views.PerformanceAnalyze
{
    class StatisticsExtList : ExtList<Statistics>
    {
        public StatisticsExtList()
        {
        }
    }
    internal class StatisticsExtListView : StatisticsExtListViewT<Statistics, StatisticsExtList, StatisticsExtView>
    {
        public StatisticsExtListView()
        {
            MultiSelect = false;
        }
    }
    internal class StatisticsExtListViewT<T, TExtList, TExtView> : InverseListView<T, TExtList, TExtView>
        where TExtList : BaseExtList<T>, new()
        where TExtView : ExtView<T>, new()
        where T : class
    {
        protected override System.Windows.Forms.ListViewItem GetListViewItem(InverseColumnState state)
        {
            if (null == state)
                return new System.Windows.Forms.ListViewItem();
            var result = base.GetListViewItem(state);
            IColumn<T> column = ColumnView[state.Title];
            if (null == column || column.Type == typeof(string))
            {
                result = base.GetListViewItem(state);
                result.Font = BRIRETO.WinForms.Classes.Tools.CreateNewFont(Font, System.Drawing.FontStyle.Bold);
                return result;
            }
            result.Text = $"   {column.LocalizedTitle}";
            return result;
        }
    }

}
