/*
 * Columns that take part in a list view's mouse and paint events (IExtColumn, ExtColumn), columns
 * that edit their cell (IEditableColumn with an EditorStyle) and the small types they share.
 */
using System.Windows.Forms;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.WinForms.ExtList
{
    /// <summary>Writes an edited value back into the item.</summary>
    public delegate void ApplyAction<in T, in TCol>(T item, TCol value);

    /// <summary>The editor control of an editable column: made once, filled per cell, read back.</summary>
    public interface EditorStyle<T>
    {
        Control CreateControl();
        T Parse(Control control);
        void InitializeEditor(Control control, T value);
    }

    /// <summary>An editor style that must release its editor after each edit.</summary>
    public interface ExtEditorStyle<T> : EditorStyle<T>
    {
        void FinalizeEditor(Control editor);
    }

    public interface IEditableColumn
    {
        Control CreateControl(Control parent);
        bool InitializeEditor(ListViewItem item, Control editor);
        void ApplyChanges(ListViewItem item, Control editor);
    }

    public interface IExtColumn<T> : IColumn<T>
    {
        void MouseClick(CellActivityInfo<T> info);
        void MouseLeave(CellActivityInfo<T> info);
        void MouseEnter(CellActivityInfo<T> info);
        void MouseDown(CellActivityInfo<T> info);
        void MouseUp(CellActivityInfo<T> info);
        void PaintCell(DrawListViewSubItemEventArgs e, T item, bool isMouseHovered);
    }

    public enum CheckBoxCellState
    {
        Checked,
        Unchecked,
        DisabledChecked,
        Disabled,
        NotVisible
    }

    /// <summary>A column that reacts to the mouse over its cells and may paint them itself.</summary>
    public class ExtColumn<T, TCol> : Column<T, TCol>, IExtColumn<T>
    {
        public ExtColumn(Column<T, TCol> copy) : base(copy) { }

        public ExtColumn(string title, ColumnStyle<TCol> style, Field<T, TCol> field) : base(title, style, field) { }

        public virtual void MouseClick(CellActivityInfo<T> info) { }
        public virtual void MouseLeave(CellActivityInfo<T> info) { }
        public virtual void MouseEnter(CellActivityInfo<T> info) { }
        public virtual void MouseDown(CellActivityInfo<T> info) { }
        public virtual void MouseUp(CellActivityInfo<T> info) { }

        public virtual void PaintCell(DrawListViewSubItemEventArgs e, T item, bool isMouseHovered)
        {
            e.DrawDefault = true;
        }
    }

    /// <summary>A money amount: two decimals, green above zero, red below.</summary>
    public class MoneyColumn<T> : Column<T, double>
    {
        private static readonly MoneyStyle Money = new MoneyStyle();

        public MoneyColumn(string title, Field<T, double>.ReadCallback readCallback) : base(title, Money, readCallback) { }

        public MoneyColumn(string title, Field<T, double> field) : base(title, Money, field) { }
    }
}
