/*
 * Wraps another type descriptor and, when the flag is set, hides every property carrying
 * CustomTextPropertyAttribute, such as CustomText0 to CustomText7 on FibonacciRetracements. When
 * the flag is off, property requests go to the inner descriptor unchanged. Both settings are fixed
 * at construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BRIRETO.Clients.Charts.Details.Fibonacci
{
    class FibonacciTypeDescriptor : CustomTypeDescriptor
    {
        readonly bool _ExcludeCustomText;
        readonly ICustomTypeDescriptor _Descriptor;

        public Type ObjectType { get; private set; }


        public FibonacciTypeDescriptor(bool excludeCustomText, ICustomTypeDescriptor descriptor) : base(descriptor)
        {
            _ExcludeCustomText = excludeCustomText;
            // A null inner descriptor throws here, since both GetProperties branches read it.
            _Descriptor = descriptor ?? throw new ArgumentNullException();
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            // Routes through the attribute overload so that both overloads filter the same way.
            return GetProperties(null);
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            if (_ExcludeCustomText)
            {
                var list = new List<PropertyDescriptor>();

                var pdc = _Descriptor.GetProperties(attributes);
                foreach (PropertyDescriptor property in pdc)
                {
                    var ignore = false;
                    // Stops at the first matching attribute. A property without one is kept.
                    foreach (var a in property.Attributes)
                    {
                        ignore = a is CustomTextPropertyAttribute;
                        if (ignore)
                            break;
                    }

                    if (!ignore)
                        list.Add(property);
                }

                // The kept properties stay in the inner descriptor's order.
                return new PropertyDescriptorCollection(list.ToArray());
            }
            else
                return _Descriptor.GetProperties(attributes);
        }
    }
}
