/*
 * Describes an inclusive span between two moments and checks values against it, either as full
 * dates and times or by time of day alone.
 */
using System;
using System.Xml.Serialization;


namespace BRIRETO.Clients.WinForms.Classes
{
    [XmlSerializable]
    public class SimpleTimeRange
    {
        public SimpleTimeRange() { }

        public SimpleTimeRange(DateTime start, DateTime end)
        {
            this.Start = start;
            this.End = end;
        }

        public DateTime Start
        {
            get => this._start;
            set => this._start = value;
        }

        public DateTime End
        {
            get => this._end;
            set => this._end = value;
        }

        public bool CheckDateTimeRange(DateTime dateTime)
        {
            return dateTime >= this.Start && dateTime <= this.End;
        }

        /// <summary>
        /// Compares only the time of day and does not wrap past midnight: when Start's time of day
        /// is later than End's, no time matches.
        /// </summary>
        public bool CheckTimeRange(TimeSpan time)
        {
            return time >= this.Start.TimeOfDay && time <= this.End.TimeOfDay;
        }

        /// <summary>
        /// By default the range spans every DateTime value, so CheckDateTimeRange accepts any
        /// moment.
        /// </summary>
        private DateTime _end = DateTime.MaxValue;
        private DateTime _start = DateTime.MinValue;
    }
}
