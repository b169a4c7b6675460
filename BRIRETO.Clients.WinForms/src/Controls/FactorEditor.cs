/*
 * Supplies a drop-down property-grid editor for integer factors. It shows a FactorEditorControl
 * built from the shared static Contract, takes the range from the property's FactorConverter
 * validator when there is one, and clamps the chosen value through that validator before returning
 * it.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class FactorEditor : UITypeEditor
    {
        /// <summary>
        /// Static and shared by every editor instance; it is read each time a drop-down opens, so
        /// it must be assigned beforehand.
        /// </summary>
        public static IContract Contract;

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return false;
        }

        public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
        {
            // Without the editor service no drop-down can be shown, and the incoming value is
            // returned unchanged.
            if (provider != null &&
                provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService))
                    is System.Windows.Forms.Design.IWindowsFormsEditorService service)
            {
                FactorEditorControl factorEditorControl = new FactorEditorControl(Contract);

                FactorConverter converter = context.PropertyDescriptor.Converter as FactorConverter;
                if(converter != null)
                {
                    factorEditorControl.MinValue = converter.Validator.MinValue;
                    factorEditorControl.MaxValue = converter.Validator.MaxValue;
                }
                factorEditorControl.Value = (int)value;
                // DropDownControl blocks until the drop-down closes, so the control's value is
                // read afterwards.
                service.DropDownControl(factorEditorControl);
                // Without a FactorConverter the control's value is returned unclamped; the culture
                // passed to Validate is null.
                value = converter?.Validator.Validate(context, null, factorEditorControl.Value) ?? factorEditorControl.Value;
                factorEditorControl.Dispose();
            }
            return value;
        }
    }
}
