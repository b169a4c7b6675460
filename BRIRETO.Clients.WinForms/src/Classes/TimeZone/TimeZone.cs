/*
 * Lists Windows time zones from the registry. Each zone carries its display and standard names,
 * its fixed TZI rule and optional per-year rules from DynamicTimeZone. ConvertFromLocalTime tries
 * the per-year rule for the date first and falls back to the fixed rule. Sorting puts larger
 * biases first and breaks ties by display name.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace BRIRETO.Clients.WinForms.Classes.TimeZone
{
    public class TimeZone: IComparable, IComparable<TimeZone>
    {
        private const string TimeZonesRegPath = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Time Zones";

        private TimeZone()
        {
        }

        private DynamicTimeZone DynamicTimeZone { get; set; }

        private REGTZI TZI { get; set; }

        public string DisplayName { get; set; }

        public string StandardName { get; set; }

        public int Bias
        {
            get { return TZI.Bias; }
        }

        public int CompareTo(object obj)
        {
            var other = obj as TimeZone;
            if (other != null)
            {
                return CompareTo(other);
            }

            // A null argument, or an object that is not a TimeZone, throws instead of comparing.
            throw new ArgumentException();
        }

        public int CompareTo(TimeZone other)
        {
            // Windows bias is the number of minutes added to local time to get UTC. A zone with
            // bias 300 (UTC-5) therefore sorts before one with -60 (UTC+1), which orders the zones
            // from west to east.
            if (Bias > other.Bias)
            {
                return -1;
            }
            if (Bias < other.Bias)
            {
                return 1;
            }
            // Zones with equal bias are ordered by display name.
            return DisplayName.CompareTo(other.DisplayName);
        }

        public override string ToString()
        {
            return DisplayName;
        }

        public DateTime ConvertFromLocalTime(DateTime dateTime)
        {
            if ((DynamicTimeZone != null) && DynamicTimeZone.TryConvertFromLocalTime(ref dateTime))
            {
                return dateTime;
            }
            // This is used when the zone has no yearly rules or none covers the date's year.
            return TimeZoneHelper.ConvertFromLocalTime(dateTime, TZI);
        }

        public static IEnumerable<TimeZone> GetTimeZones()
        {
            // The iterator is lazy: the registry is read only as the caller enumerates, and the
            // key stays open until enumeration ends or is disposed.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(TimeZonesRegPath))
            {
                if (key != null)
                {
                    string[] subKeys = key.GetSubKeyNames();
                    foreach (string tz in subKeys)
                    {
                        using (var tzKey = key.OpenSubKey(tz))
                        {
                            var timeZone = GetTimeZoneFromRegistry(tzKey);
                            if (timeZone != null)
                            {
                                yield return timeZone;
                            }
                        }
                    }
                }
            }
        }

        private static TimeZone GetTimeZoneFromRegistry(RegistryKey registryKey)
        {
            var displayName = registryKey.GetValue("Display") as string;
            var standardName = registryKey.GetValue("Std") as string;

            // A null result means no usable TZI structure, and the zone is then skipped.
            REGTZI? bytesOpt = TimeZoneHelper.ByteArrayToStructure<REGTZI>(registryKey.GetValue("TZI") as byte[]);
            if (bytesOpt == null)
            {
                return null;
            }

            var tz = new TimeZone
            {
                DisplayName = displayName,
                StandardName = standardName,
                DynamicTimeZone = DynamicTimeZone.GetDynamicDST(registryKey),
                TZI = bytesOpt.Value
            };
            return tz;
        }
    }
}
