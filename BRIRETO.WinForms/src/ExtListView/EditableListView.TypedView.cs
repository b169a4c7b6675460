/*
 * Narrows the editable list view to one concrete column view type: each constructor creates a new
 * TView unless one is passed in. ColumnView casts the base view back with as, so it yields null
 * when a view of another type was assigned.
 */
namespace BRIRETO.WinForms.ExtListView
{
    public class EditableListView<T, TList, TView> : EditableListView<T, TList>
        where T : class
        where TList : BRIRETO.WinForms.ExtList.BaseExtList<T>, new()
        where TView : BRIRETO.WinForms.ExtList.Views.ExtView<T>, new()
    {
        public EditableListView() : this(new TView()) { }

        public EditableListView(TList list)
            : base(list, new TView())
        {
        }

        public EditableListView(TView view)
            : base(view)
        {
        }

        public TView ColumnView
        {
            get { return base.ColumnView as TView; }
            set { base.ColumnView = value; }
        }
    }
}
