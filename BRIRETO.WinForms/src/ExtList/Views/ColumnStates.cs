/*
 * Base for a view's column-layout store. Its read, write and default-template hooks do nothing
 * here and are overridden by typed subclasses. CopyTo copies one store into another by writing it
 * to an XML string and reading that string back.
 */
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Styles;
using BRIRETO.WinForms.Storage;

namespace BRIRETO.WinForms.ExtList.Views
{
    public class ColumnStates
    {
        public bool UpdateFlag = false;

        public virtual void ReadNextState(XmlElement state)
        {
        }

        public virtual void ReadState(XmlElement state)
        {
        }

        public virtual void WriteState(XmlWriter writer)
        {
        }

        public virtual void SetDefaultTemplate()
        {
        }

        public void CopyTo(ColumnStates another)
        {
            // WriteState output is wrapped in a root element, and the first child of that root
            // goes to ReadState, which reads from its parent. The flush is needed before the
            // buffered text is read. The target's UpdateFlag is set so its next enumeration does
            // not rebuild its states from the columns.
            var sbuilder = new StringBuilder();
            var writer = XmlWriter.Create(sbuilder);
            writer.WriteStartElement("root");
            WriteState(writer);
            writer.WriteEndElement();
            writer.Flush();

            var doc = new XmlDocument();
            if (!string.IsNullOrEmpty(sbuilder.ToString()))
            {
                doc.LoadXml(sbuilder.ToString());
                another.ReadState(doc.DocumentElement.FirstChild as XmlElement);
                another.UpdateFlag = true;
            }

        }
    }
}
