/*
 * Reads a Windows time zone's per-year rules from its "Dynamic DST" registry subkey, which covers
 * the years FirstEntry through LastEntry. It converts a local time using the rule for that date's
 * year. An out-of-range year, or a year with no registry value, reports failure so the caller can
 * use the zone's fixed rule instead.
 */
using System.Collections.Generic;
using Microsoft.Win32;

namespace BRIRETO.Clients.WinForms.Classes.TimeZone
{
    internal class DynamicTimeZone
    {
        private readonly Dictionary<int, REGTZI> _dtzDictionary = new Dictionary<int, REGTZI>();

        private DynamicTimeZone()
        {
        }

        public int FirstYear { get; set; }

        public int LastYear { get; set; }

        public bool TryConvertFromLocalTime(ref System.DateTime dateTime)
        {
            var tzi = GetDynamicTimeZoneInformation(dateTime.Year);
            if (tzi == null)
            {
                return false;
            }
            dateTime = TimeZoneHelper.ConvertFromLocalTime(dateTime, tzi.Value);
            return true;
        }

        public string Path { get; set; }

        public static DynamicTimeZone GetDynamicDST(RegistryKey tzRegistryKey)
        {
            // A missing subkey gives null, so only zones that have yearly rules get an instance.
            using (RegistryKey dynamicDst = tzRegistryKey.OpenSubKey("Dynamic DST"))
            if (dynamicDst != null)
            {
                var firstEntry = (int) dynamicDst.GetValue("FirstEntry");
                var lastEntry = (int) dynamicDst.GetValue("LastEntry");
                return new DynamicTimeZone {FirstYear = firstEntry, LastYear = lastEntry, Path = tzRegistryKey.Name + @"\Dynamic DST"};
            }
            return null;
        }

        public REGTZI? GetDynamicTimeZoneInformation(int year)
        {
            // Years outside the range return null, and TimeZone then falls back to its fixed TZI
            // rule.
            if ((year < FirstYear) || (year > LastYear))
            {
                return null;
            }
            REGTZI tzi;
            if (_dtzDictionary.TryGetValue(year, out tzi))
            {
                return tzi;
            }

            // Path holds the full key name including the hive, which is the form Registry.GetValue
            // takes. The year's value name is the year written as digits.
            var bytes = Microsoft.Win32.Registry.GetValue(Path, year.ToString(), null) as byte[];
            if (bytes == null)
            {
                return null;
            }
            return TimeZoneHelper.ByteArrayToStructure<REGTZI>(bytes);
        }
    }
}
