/*
 * Localization of types and values shown to the user: the [Localized] marker (the type's text is
 * already localized), converters that localize enum names and property grids, and the
 * Localize()/LocalizeIf() extensions over Resources.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace BRIRETO.WinForms.Classes
{
    /// <summary>Marks a type (or converter) whose ToString/ConvertTo text is localized already.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum, Inherited = true)]
    public class LocalizedAttribute : Attribute
    {
    }

    public static class LocalizeExtensions
    {
        public static string Localize(this object obj) => Resources.Localize(obj);

        public static string Localize(this string engstr, params object[] p) => Resources.Localize(engstr, p);

        public static string LocalizeIf(this string text) => Resources.LocalizeIf(text);

        /// <summary>Localizes a text that belongs to the given type.</summary>
        public static string Localize(this Type sourceType, string text) => Resources.Localize(sourceType, text);
    }

    /// <summary>Shows an enum value as its localized, word-split name and reads such text back.</summary>
    [Localized]
    public class LocalizedEnumConverter : EnumConverter
    {
        public LocalizedEnumConverter(Type type) : base(type)
        {
        }

        private static string Text(object value) =>
            Resources.Localize(Tools.ExpandCamelCasing(value.ToString()));

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && EnumType.IsInstanceOfType(value))
            {
                if (Enum.IsDefined(EnumType, value))
                    return Text(value);
                if (EnumType.IsDefined(typeof(FlagsAttribute), false))
                {
                    var flags = System.Convert.ToInt64(value);
                    return string.Join(", ", Enum.GetValues(EnumType).Cast<object>()
                        .Where(v => System.Convert.ToInt64(v) != 0 && (flags & System.Convert.ToInt64(v)) == System.Convert.ToInt64(v))
                        .Select(Text));
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                foreach (var v in Enum.GetValues(EnumType))
                {
                    if (Text(v) == text)
                        return v;
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>Base for converters whose text is localized by the converter itself.</summary>
    [Localized]
    public class LocalizedTypeConverter : TypeConverter
    {
    }

    /// <summary>An expandable object in a property grid whose sub-properties show localized names.</summary>
    [Localized]
    public class LocalizedExpandableObjectConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) =>
            LocalizedPropertyDescriptor.ToLocalized(base.GetProperties(context, value, attributes));
    }

    /// <summary>Gives a type's property grid localized names, over the type's own descriptor.</summary>
    public class LocalizedTypeDescriptionProvider : TypeDescriptionProvider
    {
        public LocalizedTypeDescriptionProvider(Type type) : base(TypeDescriptor.GetProvider(type))
        {
        }

        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance) =>
            new LocalizedTypeDescriptor(base.GetTypeDescriptor(objectType, instance));
    }
}
