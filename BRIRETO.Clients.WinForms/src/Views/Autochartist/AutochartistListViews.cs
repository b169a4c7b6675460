using System.Collections.Generic;
using System.Xml;
using BRIRETO.Clients.WinForms.Classes.Autochartist;
using BRIRETO.Clients.WinForms.Web_References.AutochartistService;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.WinForms.Views.Autochartist
{
    /// <summary>A list of Autochartist results of one request type, refilled with each answer.</summary>
    public class AutochartistListView<T, TView> : ExtListView<T, ExtList<T>, TView>, IAutochartistListView, IPatternsTypeDependent
        where T : class, IPartialComparable
        where TView : ExtView<T>, new()
    {
        public AutochartistRequestType PatternsType { get; set; }

        IPartialComparable IAutochartistListView.SelectedObject
        {
            get => SelectedObject;
            set => SelectedObject = value as T;
        }

        public void LoadItems(IEnumerable<T> items) => List.Load(items);

        /// <summary>The column states go in an element of their own (the control's name), so several lists share one panel state.</summary>
        public void WriteColumnState(XmlWriter writer, string name)
        {
            writer.WriteStartElement(name ?? Name);
            ColumnStates.WriteState(writer);
            writer.WriteEndElement();
        }

        public void ReadColumnStates(XmlElement state, string name)
        {
            if ((state.ParentNode ?? state).SelectSingleNode("descendant::" + (name ?? Name)) is XmlElement own && own.FirstChild is XmlElement first)
            {
                ColumnStates.ReadState(first);
                ResetView();
            }
        }
    }

    public class ChartPatternsListView : AutochartistListView<ChartPatternResult, ChartPatternsView> { }

    public class TradeIdeasListView : AutochartistListView<TradeIdeasResult, TradeIdeasView> { }
}
