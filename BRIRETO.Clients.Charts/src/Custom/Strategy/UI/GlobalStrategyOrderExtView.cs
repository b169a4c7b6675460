/*
 * Adds two columns to the strategy order view: the source chart's name, which is empty when an
 * order has no source chart, and the order's execution notes.
 */
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    public class GlobalStrategyOrderExtView : StrategyOrderExtView
    {
        public GlobalStrategyOrderExtView()
        {
            AddColumns(
                new Column<string>("Chart", order => order.SourceChart?.ChartName ?? string.Empty),
                new Column<string>("Execution Notes", so => so.ExecutionNotes));
        }
    }
}
