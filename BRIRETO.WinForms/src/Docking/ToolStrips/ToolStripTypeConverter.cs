using System;
using System.ComponentModel;
using System.Globalization;

namespace BRIRETO.WinForms.Docking.ToolStrips
{
    /// <summary> Shows a tool bar by its name in property grids and lists </summary>
    public class ToolStripTypeConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is System.Windows.Forms.ToolStrip strip)
                return strip.Text;
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
