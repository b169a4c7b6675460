/*
 * Keeps typed settings objects as child elements of one XML element, Data, and hands out live
 * instances that are written back as XML only when the store is saved. Find and FindAll locate
 * elements by a type-derived element name and an optional __name__ attribute. Get and GetAll
 * deserialize an element on first access and cache the instance per element in _usedElements,
 * while Set caches the caller's object. WriteXml first reserializes every cached object over its
 * element and then drops expired children. ReadXml and BeforeStorageLoad reset the cache and
 * replace Data, so instances handed out earlier are not saved after a reload.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
// ReSharper disable SpecifyACultureInStringConversionExplicitly
// ReSharper disable ParameterTypeCanBeEnumerable.Local
// ReSharper disable InconsistentNaming
namespace BRIRETO.WinForms.Storage
{
    // ReSharper restore ParameterTypeCanBeEnumerable.Local
    public class TypedStorage : IXmlSerializable, IBeforeStorageLoad
    {
        #region Properties

        /// <summary>
        /// Root element whose direct children are the stored entries; null until loaded or until
        /// CheckData creates an empty root.
        /// </summary>
        [XmlSerializable]
        public XmlElement Data;

        /// <summary>
        /// Cache of live objects per stored element, keyed by element reference, so an element
        /// replaced in or removed from the tree never matches a later lookup.
        /// </summary>
        private readonly Dictionary<XmlElement, UsedElements> _usedElements = new Dictionary<XmlElement, UsedElements>();

        #endregion

        #region Input\Output

        /// <summary>
        /// Empties both the cache and the data, so the next access starts from an empty store
        /// unless ReadXml supplies content.
        /// </summary>
        public void BeforeStorageLoad()
        {
            _usedElements.Clear();
            Data = null;
        }

        private void _BeforeSave()
        {
            // Works on index-paired copies; a Dictionary's Keys and Values enumerate in the same
            // order, so keys[i] belongs to values[i].
            var keys = new XmlElement[_usedElements.Count];
            var values = new UsedElements[_usedElements.Count];
            _usedElements.Keys.CopyTo(keys, 0);
            _usedElements.Values.CopyTo(values, 0);

            for (int i = 0; i < keys.Length; i++)
            {
                var el = keys[i];
                // Elements already detached from the tree, such as duplicates GetAll removed, have
                // nothing to replace.
                if (el.ParentNode == null)
                    continue;

                // Without a cached instance the element's loaded XML is kept as it is.
                if (!values[i].TryGetValue(out var item))
                    continue;

                // The freshly serialized element lacks the bookkeeping attributes, so name and
                // expiration are copied over before the swap.
                var newEl = SerializeToElement(item);
                if (el.Attributes[NameAttribute] != null)
                    newEl.SetAttribute(NameAttribute, el.Attributes[NameAttribute].Value);
                if (el.Attributes[ExpirationDateAttribute] != null)
                    newEl.SetAttribute(ExpirationDateAttribute, el.Attributes[ExpirationDateAttribute].Value);
                el.ParentNode.ReplaceChild(newEl, el);
                // The live object stays cached under the element that now holds it, so it is
                // handed out and saved again after this save.
                _usedElements.Remove(el);
                _usedElements[newEl] = values[i];
            }
            RemoveExpired();
        }

        /// <summary>
        /// Serializes with the shared Serializer's namespaces to a string, parses that into a
        /// temporary document and imports the root into Data's document so it can be appended
        /// there; Data must already exist.
        /// </summary>
        private XmlElement SerializeToElement(object obj)
        {
            using (var sw = new System.IO.StringWriter())
            {
                var serializer = Serializer.Get(obj.GetType());
                var d = new XmlDocument();
                serializer.Serialize(sw, obj, Serializer.Namespaces);
                d.LoadXml(sw.ToString());

                var node = Data.OwnerDocument.ImportNode(d.DocumentElement, true);

                return node as XmlElement;
            }
        }

        private void CheckData()
        {
            if (Data == null)
            {
                var d = new XmlDocument();
                Data = d.CreateElement("root");
                d.AppendChild(Data);
            }
        }

        #endregion

        #region Work with items

        #region Remote functions

        /// <summary>
        /// Builds the element name lookups use: the plain type name, or for generics the name cut
        /// before its backtick followed by Of and each argument's name, e.g. List&lt;Int32&gt;
        /// turns "List`1" into "ListOfInt32".
        /// </summary>
        private static string GetTypeName(Type type)
        {
            var name = type.Name;
            if (type.IsGenericType)
            {
                var types = type.GetGenericArguments();
                name = name.Substring(0, name.IndexOf('`'));
                foreach (var item in types)
                    name += "Of" + item.Name;
            }
            return name;
        }

        /// <summary>
        /// A non-empty name narrows the descendant search to elements whose __name__ attribute
        /// equals it; a null or empty name matches any element of the type.
        /// </summary>
        private string GetRequest(Type type, string name)
        {
            return string.IsNullOrEmpty(name)
                ? GetRequest(type)
                : $"descendant::{GetTypeName(type)}[@__name__=\"{name}\"]";
        }

        private string GetRequest(Type type)
        {
            return "descendant::" + GetTypeName(type);
        }

        /// <summary>
        /// Returns the first match in document order; CheckData first gives a fresh store an empty
        /// root, so the result is null rather than a failure.
        /// </summary>
        private XmlElement Find(Type type, string name)
        {
            CheckData();
            // ReSharper disable once PossibleNullReferenceException
            return Data.SelectSingleNode(GetRequest(type, name)) as XmlElement;
        }

        private XmlNodeList FindAll(Type type)
        {
            CheckData();
            // ReSharper disable once PossibleNullReferenceException
            return Data.SelectNodes(GetRequest(type));
        }

        #endregion

        public void Set<T>(string name, T obj)
        {
            Set(name, obj, DateTime.MaxValue);
        }

        public void Set<T>(string name, T obj, DateTime expirationTag)
        {
            // The name is XML-escaped before lookup and storage, so the attribute holds the
            // escaped text and Get escapes the same way to find it.
            name = SecurityElement.Escape(name);

            var el = Find(typeof(T), name);
            var setName = !string.IsNullOrEmpty(name);

            // Only a new element gets the name attribute; an existing element keeps its XML until
            // save, when the cached object replaces it. The expiration is applied to either.
            if (el == null)
            {
                el = SerializeToElement(obj);
                // ReSharper disable once PossibleNullReferenceException
                Data.AppendChild(el);

                if (setName)
                    el.SetAttribute(NameAttribute, name);
            }

            SetExpirationAttribute(el, expirationTag);

            GetUsedElements(el).SetOrAdd(obj);
        }

        /// <summary>
        /// Returns the element's cache, creating and registering an empty one on first use.
        /// </summary>
        private UsedElements GetUsedElements(XmlElement element)
        {
            return _usedElements.Lookup(element).IfNone(() =>
            {
                var ues = new UsedElements();
                _usedElements[element] = ues;
                return ues;
            });
        }

        public T Get<T>(string name) where T : new()
        {
            return Get<T>(name, DateTime.MaxValue);
        }

        public T Get<T>(string name, DateTime expirationTag) where T : new()
        {
            name = SecurityElement.Escape(name);
            var type = typeof(T);
            var element = Find(type, name);
            // When no element exists, a default T is created, appended and cached, and that new
            // element receives the expiration.
            var value = element != null ? GetElementValue<T>(element, type) : GetDefaultValue<T>(name, out element);

            // DateTime.MaxValue leaves any existing exp attribute untouched; any other tag
            // overwrites it.
            SetExpirationAttribute(element, expirationTag);

            return value;
        }

        /// <summary>
        /// Lazy, so nothing runs until enumeration. Every element of type T is yielded, and each
        /// after the first is removed from the tree once the caller has received it, so a full
        /// enumeration leaves only the first; with none, one unnamed default is created and
        /// yielded.
        /// </summary>
        public IEnumerable<T> GetAll<T>() where T : new()
        {
            var type = typeof(T);
            var nodes = FindAll(type);
            if (nodes.Cast<XmlNode>().Any())
            {
                var remove = false;
                foreach (XmlElement node in nodes.Cast<XmlNode>().ToList())
                {
                    yield return GetElementValue<T>(node, type);
                    if (remove)
                        node.ParentNode?.RemoveChild(node);
                    else
                        remove = true;
                }

                yield break;
            }

            yield return GetDefaultValue<T>(null, out var _);
        }

        /// <summary>
        /// A cached instance is returned as is; otherwise the element is deserialized and the
        /// result cached under T. Any deserialization failure gives new T(), which is cached too
        /// and so written over the element on save.
        /// </summary>
        private T GetElementValue<T>(XmlElement element, Type type) where T : new()
        {
            T ret;
            var ues = GetUsedElements(element);
            if (ues.TryGetValue(type, out var value))
                ret = (T) value;
            else
            {
                try
                {
                    ret = Serializer.Deserialize<T>(new XmlNodeReader(element));
                }
                catch (Exception)
                {
                    ret = new T();
                }

                // Add records no last type, so on save the first cached value is the one written.
                ues.Add(type, ret);
            }

            return ret;
        }

        /// <summary>
        /// Relies on the caller's earlier Find or FindAll having created Data; the new element is a
        /// fresh key, so Add cannot collide.
        /// </summary>
        private T GetDefaultValue<T>(string name, out XmlElement element) where T : new()
        {
            var ret = new T();
            element = SerializeToElement(ret);
            // ReSharper disable once PossibleNullReferenceException
            Data.AppendChild(element);

            if (!string.IsNullOrEmpty(name))
                element.SetAttribute(NameAttribute, name);

            _usedElements.Add(element, new UsedElements(ret));

            return ret;
        }

        /// <summary>
        /// Writes the tag in UTC using the invariant "s" pattern that Expired parses; MaxValue
        /// means no expiry and writes nothing.
        /// </summary>
        private static void SetExpirationAttribute(XmlElement el, DateTime expirationTag)
        {
            // ReSharper disable once PossibleNullReferenceException
            if (expirationTag < DateTime.MaxValue)
                el.SetAttribute(ExpirationDateAttribute, expirationTag.ToUniversalTime().ToString(ExpDateTagFormat, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Instances for one element keyed by runtime type; _lastType remembers the type last set
        /// through SetOrAdd so save writes the caller's latest object.
        /// </summary>
        private class UsedElements : Dictionary<Type, object>
        {
            private Type _lastType;

            public UsedElements()
            {
            }

            public UsedElements(object instance)
            {
                SetOrAdd(instance);
            }

            public void SetOrAdd(object instance)
            {
                if (instance != null)
                    this[_lastType = instance.GetType()] = instance;
            }

            /// <summary>
            /// Prefers the instance of the last type set; otherwise falls back to the first cached
            /// value, which is what entries only ever read through Get rely on.
            /// </summary>
            public bool TryGetValue(out object value)
            {
                if (_lastType != null)
                    return TryGetValue(_lastType, out value);

                value = Values.FirstOrDefault();
                return value != null;
            }
        }

        #endregion

        #region IXmlSerializable

        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            BeforeStorageLoad();

            // ReadNode reads the wrapping element, and its first child, the element WriteXml
            // emitted, becomes Data; a non-element first child leaves Data null.
            Data = new XmlDocument().ReadNode(reader) as XmlElement;
            Data = Data?.FirstChild as XmlElement;
        }

        private void RemoveExpired()
        {
            if (Data == null)
                return;

            // Only direct children of Data are checked; going backwards keeps the indexes of
            // unvisited children valid while removing.
            for (var i = Data.ChildNodes.Count - 1; i >= 0; --i)
            {
                if (Expired(Data.ChildNodes[i]))
                    Data.RemoveChild(Data.ChildNodes[i]);
            }
        }

        private static bool Expired(XmlNode xmlNode)
        {
            // An exp attribute decides alone, and an unparsable value keeps the entry. Without
            // one, an expirator registered under the element name is consulted; with none, the
            // entry never expires.
            var expirationDateAttribute = xmlNode.Attributes[ExpirationDateAttribute];
            if (expirationDateAttribute != null)
            {
                if (!DateTime.TryParseExact(expirationDateAttribute.Value, ExpDateTagFormat, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var expirationDate))
                    return false;
                return expirationDate < DateTime.Now;
            }

            var xmlElement = xmlNode as XmlElement;
            return xmlElement != null && Expirators.TryGetValue(xmlElement.Name, out var isExpired) && isExpired(xmlElement);
        }

        public void WriteXml(XmlWriter writer)
        {
            _BeforeSave();

            Data?.WriteTo(writer);
        }

        #endregion

        // ReSharper disable once UnusedTypeParameter
        public delegate bool CheckExpirationDelegate<T>(T instance, string name);

        private delegate bool IsExpiredDelegate(XmlElement element);

        private const string NameAttribute = "__name__";
        private const string ExpirationDateAttribute = "exp";
        private const string ExpDateTagFormat = "s";
        /// <summary>
        /// Static, so registrations are shared by every instance, and a later registration for the
        /// same type name replaces the earlier one.
        /// </summary>
        private static readonly Dictionary<string, IsExpiredDelegate> Expirators = new Dictionary<string, IsExpiredDelegate>();

        /// <summary>
        /// Adapts the typed check for Expired: the element is deserialized as T and its __name__
        /// passed on, empty when absent; a failure in either step counts as not expired.
        /// </summary>
        public static void RegisterExpirator<T>(CheckExpirationDelegate<T> checkExpiration)
        {
            Expirators[GetTypeName(typeof(T))] = el =>
            {
                var instance = default(T);
                var name = string.Empty;
            
                try
                {
                    instance = Serializer.Deserialize<T>(new XmlNodeReader(el));
                }
                catch
                {
                    return false;
                }


                try
                {
                    var nameAttribute = el.Attributes[NameAttribute];
                    if (nameAttribute != null)
                    {
                        name = nameAttribute.Value;
                    }
                }
                catch
                {
                    return false;
                }

                return checkExpiration(instance, name);
            };
        }
    }
}
