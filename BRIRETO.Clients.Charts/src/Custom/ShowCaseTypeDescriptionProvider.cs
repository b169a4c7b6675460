/*
 * Decides which properties the property grid shows for show-case indicators. The provider returns
 * a new ShowCaseTypeDescriptor for each request, which builds on CITypeDescriptor and overrides
 * Filter to hide inherited Appearance properties except Color, Size and MarkerStyle.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom
{
    class ShowCaseTypeDescriptionProvider : TypeDescriptionProvider
    {
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
        {
            return new ShowCaseTypeDescriptor(objectType, instance);
        }
    }

    class ShowCaseTypeDescriptor : Utils.CITypeDescriptor
    {
        public ShowCaseTypeDescriptor(Type objectType, object instance) : base(objectType, instance)
        {
        }

        protected override bool Filter(PropertyInfo pi)
        {
            // Inherited attributes are included, but only the first Category attribute is
            // examined.
            object[] attrs = pi.GetCustomAttributes(typeof(CategoryAttribute), true);

            // A property is hidden only when all four tests hold. For ShowCase, Width, which is
            // declared in CustomColoringIndicator under Appearance, is hidden, while MarkerStyle
            // and Size are kept.
            if ((attrs.Length != 0) && 
                (SecuritySafeCategoryAttributeExt.Compare(attrs[0] as CategoryAttribute, CategoryAttribute.Appearance) == 0) &&
                (pi.DeclaringType != objectType) && 
                (pi.Name != "Color" && pi.Name != "Size" && pi.Name != "MarkerStyle"))
                return false; //hide

            return true; //show
        }
    }
}
