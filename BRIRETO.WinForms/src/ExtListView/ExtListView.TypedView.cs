/*
 * Fixes ExtListView's column view to one concrete TView type. Each constructor creates a new TView
 * through its parameterless constructor and passes it to the base. ColumnView casts the base view
 * back directly, so reading it throws when a view of another type was assigned.
 */
using System.ComponentModel;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.WinForms.ExtListView
{
    public class ExtListView<T, TList, TView> : ExtListView<T, TList>
        where T : class
        where TList : BaseExtList<T>, new()
        where TView : ExtView<T>, new()
    {
        public ExtListView() : base(new TView())
        {
        }

        public ExtListView(TList list) : base(list, new TView()) { }

        public ExtListView(IContainer container) : base(container, new TView()) { }

        public new TView ColumnView
        {
            get { return (TView) base.ColumnView; }
            set { base.ColumnView = value; }
        }
    }
}
