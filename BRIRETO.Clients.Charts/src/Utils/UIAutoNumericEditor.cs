/*
 * Gives property-grid numeric properties a drop-down editor. A subclass supplies the concrete
 * double or int editor control. EditValue applies any ValueRangeAttribute bounds, shows the
 * control in the grid's drop-down and returns the new value only when the control reports OK.
 * Otherwise it returns the value it was given.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Utils
{
    public abstract class UIAutoNumericEditor<T> : UITypeEditor
    {
        protected abstract AutoNumericEditor<T> CreateEditor();

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without the WinForms editor service, no drop-down can be shown and the value comes
            // back unchanged.
            if (provider != null && provider.GetService(typeof(IWindowsFormsEditorService)) != null)
            {
                IWindowsFormsEditorService wfes = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                AutoNumericEditor<T> edit = CreateEditor();

                // Optional bounds on the edited property become the editor's Minimum and Maximum.
                ValueRangeAttribute range = context.PropertyDescriptor.Attributes[typeof(ValueRangeAttribute)] as ValueRangeAttribute;
                if (range != null)
                {
                    if (range.Max != null)
                        edit.Maximum = (decimal)range.Max;
                    if (range.Min != null)
                        edit.Minimum = (decimal)range.Min;
                }

                edit.Value = (T)value;
                edit.WindowsService = wfes;

                // Returns when the drop-down closes, after which the editor's result is read.
                wfes.DropDownControl(edit);

                // The editor control is disposed once its result has been read.
                using (edit)
                    if (edit.OK)
                        return edit.Value;

            }
            return value;
        }
    }

    public class UIAutoDoubleEditor : UIAutoNumericEditor<double>
    {
        protected override AutoNumericEditor<double> CreateEditor()
        {
            return new AutoDoubleEditor();
        }    
    }

    public class UIAutoIntEditor : UIAutoNumericEditor<int>
    {
        protected override AutoNumericEditor<int> CreateEditor()
        {
            return new AutoIntEditor();
        }        
    }
}
