/*
 * Wraps type and property descriptors so that property grids show localized display names,
 * descriptions and categories, while values are still read and written through the original
 * descriptors. LocalizedTypeDescriptor asks its inner descriptor for properties, converts the
 * collection with LocalizedPropertyDescriptor.ToLocalized and keeps the result, so later calls
 * reuse the same wrapped descriptors. Each LocalizedPropertyDescriptor forwards every value
 * operation to the descriptor it wraps and only runs its text members through Resources.Localize.
 */
namespace BRIRETO.WinForms.Classes
{
    using System;
    using System.ComponentModel;

    public class LocalizedTypeDescriptor : CustomTypeDescriptor
    {

        //
        // Property descriptor caching
        //

        private LocalizedTypeDescriptor.PropertiesCache _Cache;
        /// <summary>
        /// _Cache holds only the most recent attribute-filtered result, and a call with a different
        /// filter replaces it; this field keeps the unfiltered result separately, so filtered and
        /// unfiltered calls never evict each other.
        /// </summary>
        private PropertyDescriptorCollection _Properties;

        private class PropertiesCache
        {
            private readonly Attribute[] _Attributes;
            public readonly PropertyDescriptorCollection Properties;

            public PropertiesCache(Attribute[] attributes, PropertyDescriptorCollection properties)
            {
                _Attributes = attributes;
                Properties = properties;
            }

            /// <summary>
            /// Matches only when both filters have the same length and each position matches by
            /// Attribute.Match, so the same attributes in another order count as a different filter
            /// and rebuild the collection.
            /// </summary>
            public bool IsValid(Attribute[] attributes)
            {
                if ((attributes == null) || (_Attributes == null) || (_Attributes.Length != attributes.Length)) { return false; }
                for (int i = 0; i < attributes.Length; ++i)
                {
                    if (!_Attributes[i].Match(attributes[i])) { return false; }
                }
                return true;
            }
        }

        //
        // Data
        //

        private readonly ICustomTypeDescriptor _Descriptor;

        //
        // Construction
        //

        public LocalizedTypeDescriptor(ICustomTypeDescriptor descriptor)
            : base(descriptor)
        {
            if (descriptor == null) { throw new ArgumentNullException(); }
            _Descriptor = descriptor;
        }

        //
        // Methods
        //

        public override PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertiesCache cache = _Cache;
            PropertyDescriptorCollection properties = _Properties;

            // A null filter and an empty array both count as unfiltered and share _Properties.
            bool hasAttributes = (attributes != null) && (attributes.Length > 0);

            if (hasAttributes && (cache != null) && cache.IsValid(attributes))
            {
                return cache.Properties;
            }

            if (!hasAttributes && (properties != null))
            {
                return properties;
            }

            // For example, a first call with { BrowsableAttribute.Yes } reaches this line and
            // stores a cache entry. A second call with an equal array returns that entry at the
            // earlier check, while a call with { ReadOnlyAttribute.Yes } rebuilds the collection
            // and replaces the entry.
            properties = LocalizedPropertyDescriptor.ToLocalized(_Descriptor.GetProperties(attributes));

            if (hasAttributes)
            {
                _Cache = new PropertiesCache(attributes, properties);
            }
            else
            {
                _Properties = properties;
            }

            return properties;
        }
    }





    public class LocalizedPropertyDescriptor : PropertyDescriptor
    {
        //
        // Data
        //

        private readonly PropertyDescriptor _Descriptor;

        private CategoryAttribute _CategoryAttribute = null;

        //
        // Construction
        //

        public LocalizedPropertyDescriptor(PropertyDescriptor descriptor)
            : base(descriptor)
        {
            if (descriptor == null) { throw new ArgumentNullException(); }
            _Descriptor = descriptor;
        }

        //
        // Methods
        //

        public override string DisplayName
        {
            get
            {
                // Only the text members go through Resources.Localize; Name below returns the
                // wrapped name unchanged, so lookups by property name see the original name.
                return Resources.Localize(_Descriptor.DisplayName);
            }
        }

        public override string Description
        {
            get
            {
                return Resources.Localize(_Descriptor.Description);
            }
        }

        public override string Category
        {
            get
            {
                // The category is searched for once in AttributeArray and then kept in
                // _CategoryAttribute; the first CategoryAttribute found wins.
                if (_CategoryAttribute == null)
                {
                    for (int i = 0; i < AttributeArray.Length; ++i)
                    {
                        var found = AttributeArray[i] as CategoryAttribute;
                        if (found != null)
                        {
                            _CategoryAttribute = found;
                            break;
                        }
                    }
                }

                // A property without any CategoryAttribute gets a fixed "Misc" category, which is
                // then passed through Resources.Localize like any other category.
                if (_CategoryAttribute == null)
                {
                    _CategoryAttribute = new CategoryAttribute("Misc");
                }

                return Resources.Localize(_CategoryAttribute.Category);
            }
        }

        /// <summary>
        /// Attributes come from the wrapped descriptor, not from the base-class copy that the
        /// Category getter scans.
        /// </summary>
        public override AttributeCollection Attributes
        {
            get { return _Descriptor.Attributes; }
        }

        public override bool CanResetValue(object component)
        {
            return _Descriptor.CanResetValue(component);
        }

        public override Type ComponentType
        {
            get { return _Descriptor.ComponentType; }
        }

        public override object GetValue(object component)
        {
            return _Descriptor.GetValue(component);
        }

        public override bool IsReadOnly
        {
            get { return _Descriptor.IsReadOnly; }
        }

        public override string Name
        {
            get { return _Descriptor.Name; }
        }

        public override Type PropertyType
        {
            get { return _Descriptor.PropertyType; }
        }

        public override void ResetValue(object component)
        {
            _Descriptor.ResetValue(component);
        }

        public override bool ShouldSerializeValue(object component)
        {
            return _Descriptor.ShouldSerializeValue(component);
        }

        public override void SetValue(object component, object value)
        {
            _Descriptor.SetValue(component, value);
        }

        /// <summary>
        /// Builds a new collection rather than changing the input. Descriptors that are already
        /// LocalizedPropertyDescriptor are added as they are, so wrapping twice never nests.
        /// </summary>
        internal static PropertyDescriptorCollection ToLocalized(PropertyDescriptorCollection pdc)
        {
            if (pdc == null) { throw new ArgumentNullException(); }
            PropertyDescriptorCollection collection = new PropertyDescriptorCollection(null);
            foreach (PropertyDescriptor pd in pdc)
            {
                collection.Add((pd is LocalizedPropertyDescriptor) ? pd : new LocalizedPropertyDescriptor(pd));
            }
            return collection;
        }
    }
}
