/*
 * Serializes a name-keyed, sorted set of multi-bracket configurations as XML. Each entry is
 * written as a Name element followed by its serialized configuration. Reading consumes these pairs
 * until it reaches the list's own end element.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BRIRETO.WinForms.Storage;

namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies
{
    [XmlSerializable]
    public class MultiBracketConfigList : SortedList<string, MultiBracketConfig>, IXmlSerializable
    {
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            // Moves off the wrapper element. A None node type means the reader has run out of
            // input, so the list is left unchanged.
            reader.Read();
            if (reader.NodeType == XmlNodeType.None)
                return;
            // Each pass reads one Name element and then one serialized configuration, until the
            // closing MultiBracketConfigList tag.
            while (!(reader.Name == nameof(MultiBracketConfigList) && reader.NodeType == XmlNodeType.EndElement))
            {
                string name = reader.ReadElementString("Name");
                var config = Serializer.Deserialize<MultiBracketConfig>(reader);
                // SortedList.Add throws ArgumentException if the same name appears twice in the
                // input.
                Add(name, config);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // Entries come out in sorted key order, which is the same Name-then-config layout that
            // ReadXml expects.
            foreach (var item in this)
            {
                writer.WriteElementString("Name", item.Key);
                Serializer.Serialize(writer, item.Value);
            }
        }
    }
}
