/*
 * Runs the XSLT stylesheet held in the Transform20180914 resource over a stored settings XML
 * string and returns the result as text without an XML declaration.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using BRIRETO.WinForms.Properties;

namespace BRIRETO.WinForms.Storage.Transformations
{
    class StorageTransformation_20180914
    {
        public static string Transform(string data)
        {
            var sbData = new StringBuilder();

            using (var transformReader = new StringReader(Resources.Transform20180914))
            using (var transReader = XmlReader.Create(transformReader))
            using (var dataReader = XmlReader.Create(new StringReader(data)))
            using (var dataWriter = XmlWriter.Create(sbData, new XmlWriterSettings() {OmitXmlDeclaration = true}))
            {
                // The stylesheet is compiled on every call; sbData is read only after the using
                // block, once disposing the writer has flushed all output into it.
                var transform = new XslCompiledTransform();
                transform.Load(transReader);
                transform.Transform(dataReader, dataWriter);
            }

            return sbData.ToString();
        }
    }
}
