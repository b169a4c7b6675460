/*
 * A property-grid drop-down editor for a HistorySeriesTimeframe. It opens an HTSTimeframeControl
 * seeded with the current value and the owning HistoryTimeSeries. It waits for the drop-down to
 * close, then returns whatever timeframe the control holds.
 */
using System;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Controls
{
    public class HTSTimeframeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a provider that supplies the editor service, the incoming value is returned
            // unchanged.
            if (provider != null && provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService)) != null)
            {
                // Null when the edited object is not a HistoryTimeSeries; the control then
                // receives null.
                HistoryTimeSeries HTS = context.Instance as HistoryTimeSeries;

                IWindowsFormsEditorService service = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

                HTSTimeframeControl HTSTimeframe = new HTSTimeframeControl((HistorySeriesTimeframe)value, HTS);

                // Uses reflection to clear a private instance field of the service, so it relies
                // on the service's runtime type having a field with exactly this name.
                var f = service.GetType().GetField("dropDownHolder", BindingFlags.Instance | BindingFlags.NonPublic);
                f.SetValue(service, null);

                // DropDownControl does not return until the drop-down closes, so the next line
                // reads the final choice.
                service.DropDownControl(HTSTimeframe);    // Show our user control

                value = HTSTimeframe.HistorySeriesTimeframe;       // Get what we stored for return.   
                HTSTimeframe.Dispose();
            }
            return value;
        }
    }
}
