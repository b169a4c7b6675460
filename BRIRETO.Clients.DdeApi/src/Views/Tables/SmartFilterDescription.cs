using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;
using System.Linq;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.Filtering;

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
    /// <summary>
    /// A filter made from a bare search text (a DDE item's "[...]" filter, a cancel command's target): the text is
    /// tried against each column the smart filter names for it (every column of the view when there is none), after
    /// the post-process has adjusted it for that column; an item passes when one of them matches.
    /// </summary>
    internal class SmartFilterDescription<T> : BRIRETO.Filtering.FilterDescriptions.FilterDescription<T>
    {
        public SmartFilterDescription(string expression, ExtView<T> view, SmartFilterDelegate smartFilter, SmartFilterPostProcessDelegate smartPostProcess)
        {
            var provider = new ColumnProvider<T>(view);
            FieldProvider = provider;
            LogicalOperation = LogicalOperation.Or;
            foreach (var column in smartFilter != null ? smartFilter(expression) : provider.Columns.Select(c => c.Title))
            {
                if (provider.LookupField(column).IsSome)
                {
                    Add(column, null, smartPostProcess != null ? smartPostProcess(column, expression) : expression);
                }
            }
        }
    }
}
