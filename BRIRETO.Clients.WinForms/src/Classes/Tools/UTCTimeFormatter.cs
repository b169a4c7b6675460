/*
 * Formats timestamps in local time with milliseconds, prefixing month and day unless the date is
 * today.
 */
using System;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Classes.Tools
{
    public class UTCTimeFormatter : Formatter<DateTime>
    {
        public override string Format(DateTime value)
        {
            // MinValue and MaxValue show as blank cells.
            if (value == DateTime.MinValue || value == DateTime.MaxValue)
                return String.Empty;

            value = value.ToLocalTime();
            return value.ToString(value.Date == DateTime.Today ? "HH:mm:ss.fff" : "MMM/dd HH:mm:ss.fff");
        }

    }
}
