/*
 * How a strategy shows in property grids (its inputs and intrabar settings, not the plot settings
 * of its placeholder series) and its inputs (the "Data" category) as one line for lists.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    internal class StrategyTypeDescriptorProvider : TypeDescriptionProvider
    {
        public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            => new StrategyTypeDescriptor(objectType, instance);
    }

    internal class StrategyTypeDescriptor : CITypeDescriptor
    {
        public StrategyTypeDescriptor(Type objectType, object instance) : base(objectType, instance)
        {
        }

        protected override bool Filter(PropertyInfo pi)
        {
            var category = pi.GetCustomAttributes(typeof(CategoryAttribute), true).OfType<CategoryAttribute>().FirstOrDefault();
            return category == null || SecuritySafeCategoryAttributeExt.Compare(category, CategoryAttribute.Appearance) != 0;
        }

        /// <summary>The strategy's inputs as "Name=Value, ...".</summary>
        public static string GetParametersString(IStrategy strategy)
        {
            var inputs = TypeDescriptor.GetProperties(strategy).Cast<PropertyDescriptor>().Where(p => p.Category == "Data");
            return string.Join(", ", Enumerable.Reverse(inputs).Select(p => p.DisplayName + "=" + p.GetValue(strategy)));
        }
    }
}
