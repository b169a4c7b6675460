/*
 * Adapts any object into an IXmlSerializable section for XmlStorage, keyed there by T's name.
 * Writing uses the cached serializer for T, while reading fills the existing wrapped instance in
 * place, so outside references to it stay valid.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BRIRETO.WinForms.Storage
{
    public class XmlSerializableWrapper<T> : IXmlSerializable, IAfterStorageLoad
    {
        private readonly T _instance;
        private static XmlSerializer XmlSerializer => Storage.Serializer.Get(typeof(T));

        public XmlSerializableWrapper(T instance)
        {
            _instance = instance;
        }

        public void AfterStorageLoad()
        {
            XmlStorage.CallAfterLoad(_instance);
        }

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// The instance's BeforeStorageLoad hook runs before its members are overwritten;
        /// AfterStorageLoad on the wrapper forwards to the instance.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            (_instance as IBeforeStorageLoad)?.BeforeStorageLoad();
            Storage.Serializer.Deserialize(typeof(T), reader, _instance);
        }

        public void WriteXml(XmlWriter writer)
        {
            try
            {
                XmlSerializer.Serialize(writer, _instance, Storage.Serializer.Namespaces);
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
