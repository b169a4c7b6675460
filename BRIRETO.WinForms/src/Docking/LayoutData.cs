using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BRIRETO.WinForms.Docking
{
    /// <summary>
    /// A named saved layout: the workspace element written by the ViewManager (views, splits, tabs,
    /// floating windows) with the layout's name on it. Its XML is that element itself.
    /// </summary>
    public class Layout : IXmlSerializable
    {
        public string Name;

        /// <summary> A layout shipped with the application (replaced when a newer version brings it again) </summary>
        public bool Internal;

        /// <summary> The ViewManager's Layout element </summary>
        public XmlElement State;

        /// <summary> Takes the current arrangement of the views </summary>
        public void SaveCurrent()
        {
            State = Parse(ViewManager.Manager.Layout);
        }

        /// <summary> Arranges the views as saved </summary>
        public void LoadCurrent()
        {
            ViewManager.Manager.ReadState(State);
            ViewManager.Manager.ShowAllWindows();
            if (!string.IsNullOrEmpty(Name))
                ViewManager.Manager.Layouts.LastUsed = Name;
        }

        public static XmlElement Parse(string content)
        {
            var doc = new XmlDocument();
            doc.LoadXml(content);
            return doc.DocumentElement;
        }

        public static Layout LoadFromFile(string fileName)
        {
            var state = Parse(File.ReadAllText(fileName));
            return new Layout
            {
                Name = state.HasAttribute(nameof(Name)) ? state.GetAttribute(nameof(Name)) : LayoutFile.GetLayoutName(fileName),
                Internal = state.GetAttribute(nameof(Internal)) == bool.TrueString,
                State = state
            };
        }

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            var state = (XmlElement)new XmlDocument().ReadNode(reader);
            Name = state.HasAttribute(nameof(Name)) ? state.GetAttribute(nameof(Name)) : Name;
            Internal = state.GetAttribute(nameof(Internal)) == bool.TrueString;
            State = state;
        }

        public void WriteXml(XmlWriter writer)
        {
            if (!string.IsNullOrEmpty(Name))
                writer.WriteAttributeString(nameof(Name), Name);
            if (Internal)
                writer.WriteAttributeString(nameof(Internal), bool.TrueString);
            if (State == null) return;
            foreach (XmlAttribute attribute in State.Attributes)
                if (attribute.Name != nameof(Name) && attribute.Name != nameof(Internal))
                    attribute.WriteTo(writer);
            foreach (XmlNode child in State.ChildNodes)
                child.WriteTo(writer);
        }
    }
}
