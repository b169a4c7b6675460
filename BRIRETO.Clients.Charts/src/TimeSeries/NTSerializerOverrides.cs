/*
 * Builds XmlSerializer attribute overrides for CustomIndicator. Each public instance field or
 * property that carries XmlNTIgnoreAttribute, inherited attributes included, gets XmlIgnore, so a
 * serializer built with these overrides skips it. Namespaces supplies a fresh namespace set that
 * maps the prefix to the same string on each access.
 */
using System;
using System.Reflection;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Custom;

namespace BRIRETO.Clients.Charts.TimeSeries
{

    internal class NTSerializerOverrides
    {
        public const string NAMESPACESTRING = "NT";
        private readonly Type _type;

        public NTSerializerOverrides()
        {
            _type = typeof(CustomIndicator);
        }

        public static XmlSerializerNamespaces Namespaces
        {
            get
            {
                XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();

                xsn.Add(NAMESPACESTRING, NAMESPACESTRING);

                return xsn;
            }
        }

        public XmlAttributeOverrides GetOverrides()
        {
            XmlAttributeOverrides overrides = new XmlAttributeOverrides();
            // GetFields() with no flags returns public static and instance fields, so statics are
            // filtered out here, while properties are requested as instance members directly.
            foreach (FieldInfo fi in _type.GetFields())
            {
                if (!fi.IsStatic)
                    ScanMember(fi, overrides);
            }
            foreach (PropertyInfo pi in _type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                ScanMember(pi, overrides);
            }
            return overrides;
        }

        private void ScanMember(MemberInfo mi, XmlAttributeOverrides overrides)
        {
            // Any need to Override Attributes
            if (mi.GetCustomAttributes(typeof(XmlNTIgnoreAttribute), true).Length == 0) 
                return;

            // Create Overrides
            XmlAttributes attributes = new XmlAttributes();
            attributes.XmlIgnore = true;

            // The override is keyed by the type that declares the member, so inherited members are
            // registered against their base type rather than CustomIndicator.
            overrides.Add(mi.DeclaringType, mi.Name, attributes);
        }


    }
}
