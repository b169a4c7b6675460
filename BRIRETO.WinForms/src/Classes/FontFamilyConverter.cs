/*
 * Type converter that offers the names of installed font families as a drop-down list; returning
 * true from both Supported and Exclusive limits the property grid to exactly those names, in the
 * order FontFamily.Families gives them.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;

namespace BRIRETO.WinForms.Classes
{
    public class FontFamilyConverter : LocalizedTypeConverter
    {
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            List<string> strings = new List<string>();
            FontFamily.Families.ForEach(o => strings.Add(o.Name));
            return new TypeConverter.StandardValuesCollection(strings);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
