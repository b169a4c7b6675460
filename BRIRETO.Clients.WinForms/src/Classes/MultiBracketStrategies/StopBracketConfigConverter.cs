/*
 * Type converter that gives the property grid a one-line summary of a StopBracketConfig and
 * decides which of its sub-properties are shown. The summary is quantity, contract symbol, "STP"
 * and Factor; trailing stops also add trigger, trail amount and mode. GetProperties puts the
 * properties in a fixed order and hides the three trailing ones unless Type is TRSTP. Because Type
 * carries RefreshProperties.All, the grid asks again after a type change.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies {
    public class StopBracketConfigConverter : LocalizedExpandableObjectConverter {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
            return (typeof(string) == destinationType) || base.CanConvertTo(context, destinationType);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
            if (typeof(string) == destinationType) {
                var config = value as StopBracketConfig;
                // A disabled config shows an empty string, even when trailing details were built.
                var displayString = "";
                
                String trailStr = null;
                if (config.Type == StopType.TRSTP) 
                    trailStr = " TRIG " + FactorConverter.Convert(config.TrailingTrigger, true) + " TR " + FactorConverter.Convert(config.TrailingStop, true) + " " + config.TrailingMode;

                if (config.Enabled)
                    displayString += $"{config.Qty} {FactorConverter.Contract.Symbol} {"STP"} {FactorConverter.Convert(config.Factor, true)}{trailStr}";

                return displayString;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes) {
            // Sort returns a new collection in the listed name order, so the removals below work
            // on that copy.
            var properties = base.GetProperties(context, value, attributes).Sort(new []{"Factor", "Type", "TrailingTrigger", "TrailingStop", "TrailingMode"});

            var config = value as StopBracketConfig;
            if (config.Type != StopType.TRSTP)
                RemoveDescriptors(properties, "TrailingStop", "TrailingTrigger", "TrailingMode");
            
            return properties;
        }
        /// <summary>
        /// Names that are not in the collection are skipped.
        /// </summary>
        private static void RemoveDescriptors(PropertyDescriptorCollection source, params string[] propertyNames){
            foreach (var name in propertyNames) {
                var descriptor = Find(source, name);
                if (descriptor != null)
                    source.Remove(descriptor);
            }
        }
        private static PropertyDescriptor Find(PropertyDescriptorCollection source, string name){
            foreach (PropertyDescriptor descriptor in source) {
                // Names are matched ignoring case, under the current culture.
                if (String.Equals(descriptor.Name, name, StringComparison.CurrentCultureIgnoreCase)) 
                    return descriptor;
            }
            return null;
        }
    }
}
