/*
 * Builds and caches XmlSerializer attribute overrides that hide members not meant for
 * serialization. ObtainOverriders scans a requested type once per assembly-qualified name. Each
 * type reached during the scan gets its own child instance, cached in InternalOverriders, whose
 * ignores are copied up to the caller. Scanning visits public instance fields and properties. A
 * member is marked ignored when it carries XmlIgnore, or when it lacks an XmlSerializableAttribute
 * and is not serializable by default. Other members lead to their types being unpacked and
 * scanned, and AddIgnore repeats each ignore on same-named base-type members.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.WinForms.Storage
{
    internal class SerializeOverrides : XmlAttributeOverrides
    {
        /// <summary>
        /// Type whose members this instance walks; Scan hands any other type to a child.
        /// </summary>
        private Type _root;

        /// <summary>
        /// Types this instance has started scanning; IsScanned checks them along the parent chain.
        /// </summary>
        private readonly Dictionary<Type, Type> _scannedTypes = new Dictionary<Type, Type>();

        /// <summary>
        /// Ignored members keyed 'FullName.Member', so each member is added to the overrides only
        /// once; Count is its size.
        /// </summary>
        private readonly SortedList<string, MemberInfo> _processed = new SortedList<string, MemberInfo>();

        private SerializeOverrides _parentOverrides;

        public int Count => _processed.Count;

        /// <summary>
        /// Child instances per scanned type, shared by all instances, so a type met again later
        /// reuses its ignores.
        /// </summary>
        private static readonly SortedList<string, SerializeOverrides> InternalOverriders = new SortedList<string, SerializeOverrides>();

        /// <summary>
        /// Finished overrides per requested type, returned by ObtainOverriders.
        /// </summary>
        private static readonly SortedList<string, SerializeOverrides> SerializeOverriders = new SortedList<string, SerializeOverrides>();

        #region public

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public void AddIgnore(MemberInfo member)
        {
            var type = member.DeclaringType;
            string typeMemberKey = CreateTypeMemberKey(type.FullName, member.Name);

            if (_processed.ContainsKey(typeMemberKey))
                return;

            var ignoreAttribute = new XmlAttributes() { XmlIgnore = true };
            Add(type, member.Name, ignoreAttribute);
            _processed.Add(typeMemberKey, member);

            if (type.BaseType != null && type.BaseType != typeof(object) && type.BaseType != typeof(MarshalByRefObject))
                foreach (var mi in type.BaseType.GetMember(member.Name))
                    AddIgnore(mi);
        }

        [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
        public bool IsIgnored(MemberInfo member)
        {
            var typeMemberKey = CreateTypeMemberKey(member.DeclaringType.FullName, member.Name);
            return _processed.ContainsKey(typeMemberKey);
        }

        private bool IsScanned(Type type)
        {
            return _scannedTypes.TryGetValue(type, out Type outType) || (this._parentOverrides != null && this._parentOverrides.IsScanned(type));
        }

        [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Drawing.RectangleF")]
        [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Drawing.Rectangle")]
        public void StdOverrides()
        {
            var rect = typeof(Rectangle);
            AddIgnore(rect.GetProperty("X"));
            AddIgnore(rect.GetProperty("Y"));
            AddIgnore(rect.GetProperty("Width"));
            AddIgnore(rect.GetProperty("Height"));
        }

        private void AddIgnores(SerializeOverrides another)
        {
            foreach (var property in another._processed.Values)
                AddIgnore(property);
        }

        #endregion public

        #region internal

        public void Scan(Type type)
        {
            Scan(type, _scannedTypes);
        }

        /// <summary>
        /// A type already in the given set returns at once, and a type with a cached child only
        /// copies that child's ignores.
        /// </summary>
        private void Scan(Type type, IDictionary<Type, Type> scannedTypes)
        {
            if (scannedTypes.ContainsKey(type))
                return;

            scannedTypes.Add(type, type);
            var handler = InternalOverriders.TryGetValue(type.AssemblyQualifiedName, out var internalOverriders);
            if (handler)
            {
                AddIgnores(internalOverriders);
                return;
            }
            else if (_root == type)
            {
                if (type.FullName.Contains("Custom"))
                {
                    var attr = type.GetCustomAttributes().Any(a => a.GetType().FullName == "BRIRETO.Clients.Charts.Custom.XmlSerializableAttribute");
                    if (attr)  _root = type;
                }

                // Value types count as serializable by default when their assembly differs from
                // the calling or the executing assembly; reference types only when they carry an
                // attribute named XmlSerializableAttribute. Otherwise each member needs that
                // attribute itself.
                bool explicitSerializable = type.IsValueType ? !Equals(type.Assembly, Assembly.GetCallingAssembly()) || !Equals(type.Assembly, Assembly.GetExecutingAssembly()) : HasSerializableAttribute(type);

                var fields = type.GetFields().Where(fi => !fi.IsStatic);

                foreach (var fi in fields)
                    ScanMember(fi, fi.FieldType, explicitSerializable);

                var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                foreach (var pi in properties)
                    ScanMember(pi, pi.PropertyType, explicitSerializable);
            }
            else
            {
                // Any type other than _root is scanned by a child rooted at it with this instance
                // as parent; the child is cached and its ignores copied here. ObtainOverriders
                // starts with no root, so even the requested type is scanned through a child.
                var overrider = new SerializeOverrides() { _parentOverrides = this, _root = type };
                overrider.Scan(type);
                InternalOverriders[type.AssemblyQualifiedName] = overrider;
                AddIgnores(overrider);
                // Types the view registry knows by full name also get that full name as their XML
                // type name.
                var cat = ViewManager.Manager.ViewRegistry.GetCategory(type.FullName);
                if (cat != null)
                {
                    var tattr = new XmlAttributes() { XmlType = new XmlTypeAttribute(type.FullName) };
                    Add(type, tattr);
                }
            }
        }

        private bool HasSerializableAttribute(Type type)
        {
            return HasSerializableAttribute(type.GetCustomAttributes());
        }

        private bool HasSerializableAttribute(MemberInfo mi)
        {
            return HasSerializableAttribute(mi.GetCustomAttributes());
        }

        private bool HasSerializableAttribute(IEnumerable<Attribute> attributes)
        {
            // Matches by type name only, so an attribute of that name from any namespace counts.
            return attributes.Any(att => att.GetType().Name == "XmlSerializableAttribute");
        }

        private void ScanMember(MemberInfo mi, Type memberType, bool isSerializableByDefault)
        {
            // A member marked XmlIgnore, including through inheritance, goes to AddIgnore.
            bool hasIgnoreAttrty = mi.GetCustomAttributes(typeof(XmlIgnoreAttribute), true).Length == 1;
            if ((isSerializableByDefault || HasSerializableAttribute(mi)) && !hasIgnoreAttrty)
            {
                // Member types already scanned here or by a parent are skipped, which ends
                // recursion when a type refers back to one being scanned; XmlArrayItem types named
                // on the member are unpacked too.
                if (!IsScanned(memberType))
                {
                    UnpackType(memberType);
                    foreach (XmlArrayItemAttribute arrItAttr in mi.GetCustomAttributes(typeof(XmlArrayItemAttribute), true))
                        UnpackType(arrItAttr.Type);
                }
            }
            else
                AddIgnore(mi);
        }

        /// <summary>
        /// Arrays unpack to their element type; primitives, string and DateTime need no scan.
        /// Collection types are scanned, then the parameter type of each one-argument Add method is
        /// unpacked. Example: List&lt;Foo&gt; scans List&lt;Foo&gt;, then Foo through Add(Foo).
        /// </summary>
        private void UnpackType(Type T)
        {
            if (T.IsArray)
                UnpackType(T.GetElementType());
            else if (!T.IsPrimitive && T != typeof(string) && T != typeof(DateTime))
            {
                Scan(T);
                if (typeof(System.Collections.IEnumerable).IsAssignableFrom(T) || typeof(System.Collections.ICollection).IsAssignableFrom(T))
                {
                    foreach (var m in T.GetMethods())
                    {
                        if (m.Name == "Add")
                        {
                            var mparams = m.GetParameters();
                            if (mparams.Length == 1)
                                UnpackType(mparams[0].ParameterType);
                        }
                    }
                }
            }
        }

        private static string CreateTypeMemberKey(string type, string member)
        {
            return type + "." + member;
        }

        /// <summary>
        /// Returns the cached overrides for type, or builds them by scanning, adding the Rectangle
        /// ignores and caching under the assembly-qualified name.
        /// </summary>
        internal static SerializeOverrides ObtainOverriders(Type type)
        {
            if (SerializeOverriders.TryGetValue(type.AssemblyQualifiedName, out SerializeOverrides overrider))
                return overrider;

            overrider = new SerializeOverrides();
            overrider.Scan(type);
            overrider.StdOverrides();
            SerializeOverriders.Add(type.AssemblyQualifiedName, overrider);
            return overrider;
        }

        #endregion internal
    }
}
