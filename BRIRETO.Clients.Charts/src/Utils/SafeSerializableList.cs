/*
 * Reads and writes a list of mixed element types through IXmlSerializable, choosing each element's
 * type by its XML element name. ReadXml asks the subclass's GetExportedTypes for the name-to-type
 * map and skips names it does not know. When an element fails to load, ReadXml logs the exception
 * and moves the reader past that element, so the remaining elements still load.
 * DrawingObjectsSerializableList builds the map from public DrawingObject classes in that type's
 * assembly. It writes each item with the serializer for its runtime type, so element names match
 * the map when the list is read back.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Collections.Lists;
using BRIRETO.Domain.Common;
using BRIRETO.WinForms.Storage;

namespace BRIRETO.Clients.Charts.Utils
{
    public abstract class SafeSerializabeList<T> : SafeList<T>, IXmlSerializable where T : class
    {
        protected abstract Dictionary<string, Type> GetExportedTypes();

        public abstract void WriteXml(XmlWriter writer);

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            if (reader.IsEmptyElement)
                return;
            reader.ReadStartElement();

            var tnames = GetExportedTypes();

            while (!reader.EOF && reader.NodeType != XmlNodeType.EndElement)
            {
                // Depth of the element being read, kept so the reader can be brought back to this
                // level after a failure.
                var depth = reader.Depth;
                try
                {
                    Type type;
                    if (!tnames.TryGetValue(reader.Name, out type))
                    {
                        // Skip moves past the whole unknown element, including its children.
                        reader.Skip();
                        continue;
                    }
                    var item = Serializer.Get(type).Deserialize(reader);
                    Add(item as T);
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceError(ex.ToString());
                    // If the failure happened inside the element, read back up to the starting
                    // depth and consume that element's end tag. If the reader is still on the
                    // start tag, Skip drops the whole element.
                    if (reader.Depth > depth)
                    {
                        while (!reader.EOF && reader.Depth > depth)
                            reader.Read();
                        if (!reader.EOF && reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
                            reader.Read();
                    }
                    else if (!reader.EOF && reader.Depth == depth && reader.NodeType == XmlNodeType.Element)
                        reader.Skip();
                }
            }

            // Consumes the list's own end tag.
            reader.Read();
        }
    }

    public class DrawingObjectsSerializableList : SafeSerializabeList<DrawingObject>
    {
        protected override Dictionary<string, Type> GetExportedTypes()
        {
            var descendantType = typeof (DrawingObject);
            var names = new Dictionary<string, Type>();

            foreach (var type in descendantType.Assembly.GetTypes())
            {
                // The key is the short type name, so a later type with the same name replaces an
                // earlier one.
                if (type.IsClass && descendantType.IsAssignableFrom(type) && type.IsPublic)
                    names[type.Name] = type;
            }

            return names;
        }

        public override void WriteXml(XmlWriter writer)
        {
            ForEach(item =>
            {
                // Mapping the empty prefix to the empty namespace stops XmlSerializer from writing
                // its default xsi and xsd namespace declarations on each item.
                var ns = new XmlSerializerNamespaces();
                ns.Add(string.Empty, string.Empty);
                // Items whose Tag is a CustomIndicatorInternal are left out of the output.
                if (!(item.Tag is CustomIndicatorInternal))
                    Serializer.Get(item.GetType()).Serialize(writer, item, ns);
            });
        }
    }
}
