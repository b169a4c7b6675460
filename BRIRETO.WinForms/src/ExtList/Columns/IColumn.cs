using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.Filtering.Fields;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ExtList.Colors;

namespace BRIRETO.WinForms.ExtList.Columns
{
    /// <summary>A list view column over items of T: title, text, colours, order and filters.</summary>
    public interface IColumn<T> : IFieldWrapper<T>, IComparer<T>
    {
        string Parent { get; }
        string LocalizedTitle { get; }
        string LocalizedTooltip { get; }
        int WidthPercent { get; }
        bool VisibleByDefault { get; }
        bool Accessible { get; }
        bool IsSortable { get; }
        HorizontalAlignment Align { get; }

        void SetString(T item, string value);
        System.Drawing.Color GetColor(T item);
        System.Drawing.Color GetBackColor(T item);
        FontStyle GetFontStyle(T item);
        IEnumerable<string> GetStrings(IEnumerable<T> items);
        new Filter<T> GetFilter(T item);
        IColumn<TOuter> GetComposite<TOuter>(Column<TOuter, T> outer);
        IColumn<T> Rename(string newTitle);
        IColumn<T> CreateConditional(System.Predicate<T> predicate);
    }
}
