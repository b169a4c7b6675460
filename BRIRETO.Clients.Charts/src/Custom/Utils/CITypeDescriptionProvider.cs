/*
 * Gives custom indicators the property view of CITypeDescriptor.
 */
using System;
using System.ComponentModel;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
    internal class CITypeDescriptionProvider : TypeDescriptionProvider
    {
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            => new CITypeDescriptor(objectType, instance);
    }
}
