using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.ProtoSharp.Serialization
{
    /// <summary>Wire types of a field key (tag &lt;&lt; 3 | wire type), as in protocol buffers.</summary>
    internal enum WireType
    {
        Varint = 0,
        Fixed64 = 1,
        LengthDelimited = 2,
        Fixed32 = 5
    }

    /// <summary>One [Tag] field of a message class; Default is the value that is not written (DefaultValue, else the type's default).</summary>
    internal sealed class TagField
    {
        public readonly FieldInfo Field;
        public readonly int Tag;
        public readonly Type Type;
        public readonly Type ItemType;
        public readonly bool IsRequired;
        public readonly object Default;
        public readonly bool HasDefaultValue;

        public TagField(FieldInfo field, TagAttribute tag)
        {
            Field = field;
            Tag = tag.Number;
            Type = field.FieldType;
            ItemType = TypeModel.ListItemType(Type);
            IsRequired = tag.IsRequired;
            HasDefaultValue = tag.DefaultValue != null && ItemType == null;
            var valueType = Nullable.GetUnderlyingType(Type) ?? Type;
            if (HasDefaultValue)
                Default = valueType.IsEnum
                    ? Enum.ToObject(valueType, tag.DefaultValue)
                    : Convert.ChangeType(tag.DefaultValue, valueType, CultureInfo.InvariantCulture);
            else if (Type.IsValueType && Nullable.GetUnderlyingType(Type) == null)
                Default = Activator.CreateInstance(Type);
        }

        public bool IsSkipped(object value)
        {
            if (value == null) return true;
            if (IsRequired) return false;
            return ItemType != null ? ((IList)value).Count == 0 : value.Equals(Default);
        }
    }

    /// <summary>The tagged fields of a class (its base classes' included), ordered by tag, and how to make one.</summary>
    internal sealed class TypeModel
    {
        private static readonly ConcurrentDictionary<Type, TypeModel> Models = new ConcurrentDictionary<Type, TypeModel>();
        private static readonly ConcurrentDictionary<Type, Dictionary<int, Type>> Implementations = new ConcurrentDictionary<Type, Dictionary<int, Type>>();

        public readonly Type Type;
        public readonly TagField[] Fields;
        public readonly Dictionary<int, TagField> ByTag;
        private readonly ConstructorInfo _ctor;

        private TypeModel(Type type)
        {
            Type = type;
            var fields = new List<TagField>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var tag = f.GetCustomAttribute<TagAttribute>();
                    if (tag != null) fields.Add(new TagField(f, tag));
                }

            Fields = fields.OrderBy(f => f.Tag).ToArray();
            ByTag = new Dictionary<int, TagField>();
            foreach (var f in Fields)
                if (ByTag.ContainsKey(f.Tag))
                    throw new InvalidOperationException($"{type}: tag {f.Tag} used by {ByTag[f.Tag].Field.Name} and {f.Field.Name}");
                else
                    ByTag.Add(f.Tag, f);
            _ctor = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
        }

        public static TypeModel Get(Type type) => Models.GetOrAdd(type, t => new TypeModel(t));

        /// <summary>A new instance with each field that names a DefaultValue set to it (an absent field means that value).</summary>
        public object Create()
        {
            var item = _ctor != null ? _ctor.Invoke(null) : FormatterServices.GetUninitializedObject(Type);
            foreach (var f in Fields)
                if (f.HasDefaultValue) f.Field.SetValue(item, f.Default);
            return item;
        }

        public static Type ListItemType(Type type) =>
            type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;

        /// <summary>A field typed by an interface or abstract class carries the type id of its value.</summary>
        public static bool IsPolymorphic(Type type) => type.IsInterface || type.IsAbstract;

        public static bool IsMessage(Type type) =>
            !type.IsPrimitive && !type.IsEnum && type != typeof(string) && type != typeof(byte[]) && type != typeof(DateTime) &&
            type != typeof(TimeSpan) && type != typeof(decimal) && Nullable.GetUnderlyingType(type) == null;

        /// <summary>MsgTypeTag id of a class, else its TopMsgTypeTag id.</summary>
        public static int? TypeId(Type type) =>
            type.GetCustomAttribute<MsgTypeTagAttribute>(false)?.ID ?? type.GetCustomAttribute<TopMsgTypeTagAttribute>(false)?.ID;

        /// <summary>The classes a polymorphic field of this type may hold, by type id: those in its assembly and the loaded assemblies that use it.</summary>
        public static Type Implementation(Type declared, int id)
        {
            var map = Implementations.GetOrAdd(declared, d =>
            {
                var name = d.Assembly.GetName().Name;
                return AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == d.Assembly || a.GetReferencedAssemblies().Any(r => r.Name == name))
                    .SelectMany(LoadableTypes)
                    .Where(t => !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && d.IsAssignableFrom(t))
                    .Select(t => new { Type = t, Id = TypeId(t) })
                    .Where(x => x.Id.HasValue)
                    .ToDictionary(x => x.Id.Value, x => x.Type);
            });
            if (map.TryGetValue(id, out var type)) return type;
            throw new InvalidOperationException($"No {declared.Name} has type id {id}");
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
