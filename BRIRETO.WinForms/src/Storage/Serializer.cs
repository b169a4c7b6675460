/*
 * Front end for all XML serialization in storage: every call fetches the XmlSerializer for a type
 * from SerializerByAssembly's cache and runs it on XML readers, XML writers or text streams,
 * always writing without the default namespace declarations. The Deserialize overload taking a
 * Type and a target object loads a fresh instance and copies its members onto the existing object,
 * so callers keep their references. Delete drops the cached serializer so the next Get builds it
 * again.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.WinForms.Storage
{
    public static class Serializer
    {
        public static XmlSerializerNamespaces Namespaces
        {
            get
            {
                var namespaces = new XmlSerializerNamespaces();
                // An empty prefix bound to an empty namespace stops XmlSerializer from adding its
                // xsi and xsd declarations to the root element; a new instance is built on each
                // access.
                namespaces.Add("", "");
                return namespaces;
            }
        }

        public static XmlSerializer Get(Type type)
        {
            // SerializerByAssembly yields None only for a type without an assembly-qualified name,
            // which is unwrapped here without a check.
            return SerializerByAssembly.Get(type).ValueUnsafe();
        }

        public static void Serialize<T>(this XmlWriter writer, T obj)
        {
            Get(typeof(T)).Serialize(writer, obj, Namespaces);
        }

        public static T Deserialize<T>(this XmlReader reader)
        {
            return (T)Get(typeof(T)).Deserialize(reader);
        }

        public static void Serialize<T>(TextWriter writer, T obj)
        {
            Get(typeof(T)).Serialize(writer, obj, Namespaces);
        }

        public static T Deserialize<T>(TextReader reader)
        {
            return (T)Get(typeof(T)).Deserialize(reader);
        }

        public static void Deserialize(Type type, XmlReader reader, object obj)
        {
            var loaded = Get(type).Deserialize(reader);
            // Copying instead of replacing keeps obj's identity for everyone holding it; the
            // temporary instance is disposed afterwards when it implements IDisposable.
            CopyProps(loaded, obj);
            (loaded as IDisposable)?.Dispose();
        }

        public static void CopyProps(object newObj, object obj)
        {
            // Members are taken from obj's runtime type and read from newObj through the same
            // FieldInfo and PropertyInfo, so newObj must have obj's members. The override set
            // skips the same members the serializer ignores.
            var overrider = SerializeOverrides.ObtainOverriders(obj.GetType());
            // copy fields
            foreach (var field in obj.GetType().GetFields())
            {
                if (field.IsStatic || overrider.IsIgnored(field))
                    continue;
                field.SetValue(obj, field.GetValue(newObj));
            }

            // copy properties
            foreach (var prop in obj.GetType().GetProperties())
            {
                if (prop.GetIndexParameters().Length > 0 || !prop.CanRead || overrider.IsIgnored(prop))
                    continue;

                var newObjValue = prop.GetValue(newObj, null);

                if (prop.CanWrite)
                {
                    prop.SetValue(obj, newObjValue, null);
                }
                else if (newObjValue is System.Collections.IEnumerable newEnumerable)
                {
                    // A read-only collection property keeps the target's collection instance,
                    // which is cleared and refilled through reflective Clear and Add. For example,
                    // a target list ["a"] and loaded ["b","c"] end as the same list holding
                    // ["b","c"]. Read-only values lacking either method stay unchanged.
                    var addMethod = prop.PropertyType.GetMethod("Add");
                    var clearMethod = prop.PropertyType.GetMethod("Clear");
                    if (addMethod != null && clearMethod != null)
                    {
                        var oldEnumerable = prop.GetValue(obj, null);
                        clearMethod.Invoke(oldEnumerable, null);
                        foreach (var newObjElement in newEnumerable)
                        {
                            addMethod.Invoke(oldEnumerable, new[] { newObjElement });
                        }
                    }
                }
            }
        }

        public static void Delete(Type type)
        {
            SerializerByAssembly.Delete(type);
        }
    }
}
