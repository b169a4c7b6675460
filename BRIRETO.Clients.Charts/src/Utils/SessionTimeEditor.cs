/*
 * Property-grid support for SessionTime values. SessionTimeEditor shows a SessionTimeControl in a
 * drop-down and returns the session time it produces. When the edited object is a
 * HistoryTimeSeries with contract info, the result is also stored in ChartConfig's SessionTimes
 * under the contract's base symbol. SessionTimeConverter shows values through their ToString and
 * parses only the localized "24 hours" text itself, passing other input to its base converter.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using BRIRETO.Clients.Charts.Converters;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Utils
{
    public class SessionTimeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.DropDown;

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without the editor service the value is returned unchanged.
            if ((provider != null) && (provider.GetService(typeof (IWindowsFormsEditorService)) != null))
            {
                var edSvc = provider.GetService(
                    typeof (IWindowsFormsEditorService)) as
                    IWindowsFormsEditorService;

                var SessionControl = new SessionTimeControl((SessionTime) value);

                // Clears the service's non-public dropDownHolder field through reflection before
                // the control is shown; this relies on that field existing on the service's
                // runtime type.
                var fi = edSvc.GetType().GetField("dropDownHolder",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                fi.SetValue(edSvc, null);

                // DropDownControl blocks until the drop-down closes, so SessionTime is read only
                // after the user has finished.
                edSvc.DropDownControl(SessionControl);

                value = SessionControl.SessionTime;

                var ch = context.Instance as HistoryTimeSeries;
                if (ch != null && ch.ContractInfo != null)
                {
                    ChartConfig.Instance.SessionTimes.Update(ch.ContractInfo.BaseSymbol, SessionControl.SessionTime);
                }

                // A new control is created for each edit and disposed once its value has been
                // read.
                SessionControl.Dispose();
            }
            return value;
        }
    }

    public class SessionTimeConverter : LocalizedTypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof (string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
            object value, Type destinationType)
        {
            if (destinationType == typeof (string))
            {
                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
            object value)
        {
            // Matches the localized "24 hours" text after trimming spaces; any other input goes to
            // the base converter.
            if ((value is string) && (value.ToString().Trim() == Resources.Localize("24 hours")))
                return new SessionTime(SessionTimeType.TwentyFourHour);
            return base.ConvertFrom(context, culture, value);
        }
    }
}
