/*
 * A column with the given title whose value is always the empty string.
 */
using BRIRETO.WinForms.ExtList.Columns;

namespace BRIRETO.Clients.WinForms.Panels.AccountSummary.ListView
{
    public class EmptyColumn<T> : Column<T, string>
    {
        public EmptyColumn(string title) : base(title, _ => "") { }
    }
}
