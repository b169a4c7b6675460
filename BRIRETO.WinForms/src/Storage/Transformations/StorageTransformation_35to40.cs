/*
 * Rewrites stored settings so that every Scale element whose text is exactly Value becomes a Scale
 * element containing Any.
 */
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace BRIRETO.WinForms.Storage.Transformations
{
    static class StorageTransformation_35to40
    {
        public static string Transform(string data)
        {
            using (var s = new StringReader(data))
            using (var reader = XmlReader.Create(s))
            {
                var doc = XElement.Load(reader);
                // ToList snapshots the matches before ReplaceWith changes the tree being walked;
                // the replacement is a new element, so attributes of the old one are not carried
                // over.
                doc.Descendants("Scale")
                    .Where(el => el.Value == "Value")
                    .ToList()
                    .ForEach(el => el.ReplaceWith(new XElement("Scale", "Any")));
                return doc.ToString();
            }
        }
    }
}
