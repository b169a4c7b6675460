using System;
using System.Collections.Generic;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.WinForms.Docking
{
    /// <summary>A panel whose list rows can be dragged out as DDE links; the DDE plug-in hands itself in.</summary>
    public interface IDropDragDdeLinkView
    {
        void Initialize(IDropDragDdeLinkSupport support);
    }

    /// <summary>What the DDE plug-in offers a panel: dragging a list's rows as links to a DDE topic.</summary>
    public interface IDropDragDdeLinkSupport
    {
        void Register<T, TExtList>(BaseExtListView<T, TExtList> listView, Field<T, string>.ReadCallback idField,
            string handler, params string[] constantFields)
            where T : class where TExtList : BaseExtList<T>, new();

        void Register<T, TData, TExtList>(BaseExtListView<T, TExtList> listView, Field<T, string>.ReadCallback idField,
            string handler, Converter<T, IEnumerable<TData>> dataConverter, params string[] constantFields)
            where T : class where TExtList : BaseExtList<T>, new();
    }
}
