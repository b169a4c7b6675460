/*
 * Converts execution times between text and DateTime, where null is written as "default".
 */
using System;
using LanguageExt;

namespace BRIRETO.Clients.WinForms.Classes
{
    public static class ExecutionTimeFuncs
    {
        public static DateTime? FromText(string text, DateTime minimum)
        {
            if (DateTime.TryParse(text, out var stamp))
            {
                // A past time is moved forward by whole days until it is at or after the minimum.
                // For example, stamp today 09:00 and minimum today 10:00 differ by 0.04 days,
                // which casts to 0, plus 1 gives tomorrow 09:00.
                return minimum <= stamp ? stamp : stamp.AddDays((int) (minimum - stamp).TotalDays + 1);
            }

            return null;
        }

        public static string UtcToText(DateTime? value)
        {
            return ToText(value?.ToLocalTime());
        }

        public static string ToText(DateTime? value)
        {
            // Times on today's date are written as the long time only; other dates get the full
            // ToString.
            return value.IsNull() ? "default" : 
                value?.Date != DateTime.Today ? value.ToString() : value?.ToLongTimeString();
        }
    }
}
