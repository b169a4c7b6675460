/*
 * Converts a local time to another zone using a Windows-style time zone record, whose transition
 * rules are SYSTEMTIME values that hold a month, a weekday and a week number rather than a fixed
 * date. ByteArrayToStructure pins a byte array and marshals it into a struct. SystemTimeToDateTime
 * turns a transition rule into a concrete date for one year. ConvertFromLocalTime resolves both
 * transitions for the value's own year to choose which extra bias applies.
 */
using System;
using System.Runtime.InteropServices;

namespace BRIRETO.Clients.WinForms.Classes.TimeZone
{
    public class TimeZoneHelper
    {
        public static T? ByteArrayToStructure<T>(byte[] bytes) where T : struct
        {
            // Pinning keeps the garbage collector from moving the array while its address is read.
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            var structure = Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof (T));
            handle.Free();
            return (T?)(structure);
        }

        public static DateTime SystemTimeToDateTime(SystemTime systemTime, int year)
        {
            int day;
            // wDay 1 to 4 means the nth matching weekday of the month; any larger value means the
            // last one.
            if (systemTime.wDay <= 4)
            {
                var dayOfFirstWeekDay = new DateTime(year, systemTime.wMonth, 1);
                int delta = systemTime.wDayOfWeek - (int)dayOfFirstWeekDay.DayOfWeek;
                // Example: second Sunday of March 2024; the 1st is a Friday, so delta is -5,
                // deltaWeeks is 2 and day is -5+1+14, the 10th.
                int deltaWeeks = (delta < 0) ? systemTime.wDay : systemTime.wDay - 1;
                day = delta + 1 + deltaWeeks * 7;
            }
            else
            {
                var lastDayOfMonth = DateTime.DaysInMonth(year, systemTime.wMonth);
                var dayOfLastWeekDay = new DateTime(year, systemTime.wMonth, lastDayOfMonth);
                DayOfWeek delta = dayOfLastWeekDay.DayOfWeek - systemTime.wDayOfWeek;
                // Steps back from the month's last day to the latest matching weekday.
                day = lastDayOfMonth - ((int)delta >= 0 ? (int)delta : 7 + (int)delta);
            }
            return new DateTime(year, systemTime.wMonth, day,
                systemTime.wHour, systemTime.wMinute, systemTime.wSecond, systemTime.wMilliseconds);
        }

        internal static DateTime ConvertFromLocalTime(DateTime dateTime, REGTZI tzi)
        {
            int totalBias = tzi.Bias;
            {
                var year = dateTime.Year;
                // If either month is zero, only the base Bias is used.
                if (tzi.DaylightDate.wMonth != 0 && tzi.StandardDate.wMonth != 0)
                {
                    var daylightDate = SystemTimeToDateTime(tzi.DaylightDate, year);
                    var standardDate = SystemTimeToDateTime(tzi.StandardDate, year);

                    int smallBias;
                    int bigBias;
                    DateTime smallDate;
                    DateTime bigDate;
                    if (daylightDate > standardDate)
                    {
                        smallDate = standardDate;
                        smallBias = tzi.StandardBias;
                        bigDate = daylightDate;
                        bigBias = tzi.DaylightBias;
                    }
                    else
                    {
                        smallDate = daylightDate;
                        smallBias = tzi.DaylightBias;
                        bigDate = standardDate;
                        bigBias = tzi.StandardBias;
                    }

                    // A value exactly on a transition date matches neither branch and gets no
                    // extra bias.
                    if (dateTime > smallDate && dateTime < bigDate)
                    {
                        totalBias += smallBias;
                    }
                    else if (dateTime > bigDate || dateTime < smallDate)
                    {
                        totalBias += bigBias;
                    }
                }
            }

            // Subtracts the Time.GetUtcOffset offset plus the total bias in minutes.
            return dateTime.AddMinutes(-(Time.GetUtcOffset(dateTime).TotalMinutes + totalBias));
        }
    }
}
