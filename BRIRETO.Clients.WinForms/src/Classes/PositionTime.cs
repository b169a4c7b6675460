/*
 * Holds a position's UTC open time and an optional close time, where DateTime.MinValue means
 * unset, and orders values by open time and then close time.
 */
using System;
using BRIRETO.Api.Positions;

namespace BRIRETO.Clients.WinForms.Classes
{
    public struct PositionTime : IComparable<PositionTime>
    {
        public static PositionTime Empty = new PositionTime(DateTime.MinValue);

        public PositionTime(DateTime utcTimeOpen)
        {
            UtcTimeOpen = utcTimeOpen;
            UtcTimeClose = DateTime.MinValue;
        }

        public PositionTime(DateTime utcTimeOpen, DateTime utcTimeClose)
        {
            UtcTimeOpen = utcTimeOpen;
            UtcTimeClose = utcTimeClose;
        }

        public DateTime UtcTimeOpen { get; }

        public DateTime UtcTimeClose { get; }

        /// <summary>
        /// Ties on open time are broken by close time, so an open position (MinValue close) sorts
        /// before a closed one that opened at the same instant.
        /// </summary>
        public int CompareTo(PositionTime other)
        {
            int result = UtcTimeOpen.CompareTo(other.UtcTimeOpen);
            if (result ==0) {
                result = UtcTimeClose.CompareTo(other.UtcTimeClose);
            }

            return result;
        }
    }
}
