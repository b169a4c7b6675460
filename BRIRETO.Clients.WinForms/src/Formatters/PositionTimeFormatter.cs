/*
 * Formats a PositionTime for display. It is empty when both times are unset and shows the local
 * open time while the position is open. Once a close time exists, it shows how long the position
 * was open.
 */
using System;
using System.Text;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Formatters
{
    public class PositionTimeFormatter : Formatter<PositionTime>
    {
        public override string Format(PositionTime item) => Format_(item);

        public static string Format_(PositionTime item)
        {
            if (item.UtcTimeClose == DateTime.MinValue && item.UtcTimeOpen == DateTime.MinValue) {
                return string.Empty;
            }

            return item.UtcTimeClose == DateTime.MinValue
                ? GetTimeString(item.UtcTimeOpen)
                : GetTimeSpanString(item.UtcTimeClose - item.UtcTimeOpen);
        }

        private static string GetTimeString(DateTime time)
        {
            // time is UTC here in any scenario, convert to local time
            DateTime localizedTime = time.ToLocalTime();
            // Times on today's local date show only the clock with milliseconds; earlier or later
            // days also show the abbreviated month and day.
            return localizedTime.ToString(localizedTime.Date == DateTime.Today ? "HH:mm:ss.fff" : "MMM/dd HH:mm:ss.fff");
        }

        private static string GetTimeSpanString(TimeSpan timeSpan)
        {
            StringBuilder builder = new StringBuilder();
            // Zero components are skipped, so 1 hour 0 minutes 5 seconds gives " 1 Hrs 5 Sec" with
            // a leading space and localized units. Milliseconds are dropped, and a span under one
            // second or negative gives an empty string.
            if (timeSpan.Days > 0) {
                builder.Append(" ").Append(timeSpan.Days).Append(Resources.Localize(" Days"));
            }

            if (timeSpan.Hours > 0) {
                builder.Append(" ").Append(timeSpan.Hours).Append(Resources.Localize(" Hrs"));
            }

            if (timeSpan.Minutes > 0) {
                builder.Append(" ").Append(timeSpan.Minutes).Append(Resources.Localize(" Min"));
            }

            if (timeSpan.Seconds > 0) {
                builder.Append(" ").Append(timeSpan.Seconds).Append(Resources.Localize(" Sec"));
            }

            return builder.ToString();
        }
    }
}
