/*
 * Coarser timestamp text: seconds for today's times, and month, day, hours and minutes for other
 * days.
 */
using System;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList.Formats;

namespace BRIRETO.Clients.WinForms.Classes.Tools
{
    public class UTCTimeFormatterSec : Formatter<DateTime>
    {
        public override string Format(DateTime value)
        {
            return Format_(value);
        }

        /// <summary>
        /// Static, so callers can format without an instance; MinValue and MaxValue give an empty
        /// string, and ToLocalTime treats an unspecified kind as UTC.
        /// </summary>
        public static string Format_(DateTime value)
        {
            if (value == DateTime.MinValue || value == DateTime.MaxValue)
                return String.Empty;

            value = value.ToLocalTime();
            return value.ToString(value.Date == DateTime.Today ? "HH:mm:ss" : "MMM/dd HH:mm");
        }

    }
}
