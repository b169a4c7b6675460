using System;
using System.Collections.Generic;
using System.Reflection;

namespace BRIRETO
{
    /// <summary>A public instance field of T, read through a compiled getter (see FieldCache).</summary>
    public class Field<T>
    {
        private readonly GetterDelegate<T> _getter;
        private readonly object _default;

        public Field(FieldInfo info)
        {
            Name = info.Name;
            FieldType = info.FieldType;
            IsSensitive = info.IsDefined(typeof(SensitiveAttribute), false);
            _getter = FieldCache<T>.MakeGetter(info);
            _default = FieldType.IsValueType ? Activator.CreateInstance(FieldType) : null;
        }

        public string Name { get; }
        public Type FieldType { get; }
        public bool IsSensitive { get; }

        public object GetValue(T obj) => _getter(obj);

        public bool IsDefault(object value) => Equals(value, _default);
    }

    /// <summary>The fields of T by name.</summary>
    public class FieldList<T>
    {
        private readonly IDictionary<string, Field<T>> _fields;

        public FieldList(IDictionary<string, Field<T>> fields)
        {
            _fields = fields;
        }

        public ICollection<Field<T>> Values => _fields.Values;
    }
}
