/*
 * Describes a trading session window and tests times and bars against it. A session is 24 hours, a
 * custom start and stop time, or the contract's own hours; contract hours are recalculated through
 * the ApplyTimeZone delegate whenever the type, contract info or delegate changes. Inside treats
 * the window as inclusive and wraps past midnight when stop precedes start. Check and Filter apply
 * the window to bars, and IsSameSession groups two timestamps by the session they start in.
 * Changed fires on each change of type, start time or stop time.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.Profiles
{
    [Editor(typeof(SessionTimeEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(SessionTimeConverter))]
    public class SessionTime
    {
        public static readonly SessionTime FullTime = new SessionTime();
        private GeneralContractInfo _ContractInfo;
        private StoredTimeSpan _StartTime = new StoredTimeSpan();
        private StoredTimeSpan _StopTime = new StoredTimeSpan();
        private SessionTimeType _Type;
        /// <summary>
        /// Converts timestamps before every comparison; the default returns them unchanged.
        /// </summary>
        private ApplyTimeZone _ApplyTimeZone = InternalApplyTimeZone;

        public SessionTime()
        {
        }

        public SessionTime(SessionTimeType Type)
        {
            this.Type = Type;
        }

        /// <summary>
        /// Copies type and contract info through the fields, so the Type and ContractInfo setters
        /// do not reset or recalculate the times, which are then copied as they are. ApplyTimeZone
        /// and Changed handlers are not copied.
        /// </summary>
        public SessionTime(SessionTime SessionTime)
        {
            _ContractInfo = SessionTime.ContractInfo;
            _Type = SessionTime.Type;
            StartTime = SessionTime.StartTime;
            StopTime = SessionTime.StopTime;
        }

        internal GeneralContractInfo ContractInfo
        {
            get { return _ContractInfo; }
            // Setting contract info on a ContractSetup session replaces the start and stop times
            // with the contract's hours.
            set
            {
                _ContractInfo = value;
                if (_ContractInfo != null && Type == SessionTimeType.ContractSetup)
                {
                    SetContractTime();
                }
            }
        }

        /// <summary>
        /// Today's date is added so the time-zone delegate sees a full DateTime, and only the
        /// resulting time of day is kept. With the default delegate, a contract start of 09:30
        /// stays 09:30.
        /// </summary>
        private void SetContractTime()
        {
            if(_ContractInfo != null)
            {
                StartTime = ApplyTimeZone(DateTime.Today.Add(ContractInfo.StartTime)).TimeOfDay;
                StopTime = ApplyTimeZone(DateTime.Today.Add(ContractInfo.StopTime)).TimeOfDay;
            }
        }

        /// <summary>
        /// A bar passes when its open time is inside the window and so is its close time; a close
        /// timestamp of DateTime.MaxValue skips the close check.
        /// </summary>
        public bool Check(Bar bar)
        {
            if (Type == SessionTimeType.TwentyFourHour)
            {
                return true;
            }

            return ((bar.CloseTimestamp == DateTime.MaxValue || Inside(bar.CloseTimestamp)) && Inside(bar.Time));
        }

        /// <summary>
        /// Adds the span to DateTime's zero value and formats it as a short time in the current
        /// culture, so spans of a day or more wrap and 25 hours shows like 1 hour.
        /// </summary>
        public static string TimeSpanToStr(TimeSpan ts)
        {
            DateTime dt = new DateTime();
            dt = dt.Add(ts);
            return dt.ToString("t");
        }

        /// <summary>
        /// Custom shows start-stop. ContractSetup adds a localized marker only once contract info
        /// is set, and shows the bare label before that. Unlisted types give an empty string.
        /// </summary>
        public override string ToString()
        {
            string tsView = TimeSpanToStr(StartTime) + "-" + TimeSpanToStr(StopTime);
            switch (Type)
            {
                case SessionTimeType.TwentyFourHour:
                    return Resources.Localize("24 hours");
                case SessionTimeType.ContractSetup:
                    return (ContractInfo != null)
                               ? tsView + " " + Resources.Localize("(Contract Setup)")
                               : Resources.Localize("Contract Setup");
                case SessionTimeType.Custom:
                    return tsView;
            }
            return string.Empty;
        }

        /// <summary>
        /// Equal start and stop mean the whole day, and a stop of 00:00 is read as 24:00, so
        /// 09:30-00:00 includes 15:00. When start is before stop the check is inclusive at both
        /// ends. Otherwise the window wraps midnight, so 22:00-06:00 includes 23:30 and 03:00 but
        /// not 12:00.
        /// </summary>
        public static bool Inside(TimeSpan Start, TimeSpan Stop, DateTime dtCheck)
        {
            if (Start == Stop)
            {
                return true;
            }

            TimeSpan tsCheck = dtCheck.TimeOfDay;
            if (Stop.TotalMinutes == 0)
            {
                Stop = TimeSpan.FromHours(24);
            }

            return Start < Stop ? Start <= tsCheck && tsCheck <= Stop : Start <= tsCheck || tsCheck <= Stop;
        }

        [XmlSerializable]
        public SessionTimeType Type
        {
            get { return _Type; }
            // On a change, TwentyFourHour zeroes both times and ContractSetup recalculates them,
            // while Custom keeps the current times. Changed can fire up to three times for one
            // assignment: once per changed time and once for the type.
            set
            {
                if (_Type != value)
                {
                    _Type = value;
                    switch (_Type)
                    {
                        case SessionTimeType.TwentyFourHour:
                            StartTime = TimeSpan.FromHours(0);
                            StopTime = TimeSpan.FromHours(0);
                            break;
                        case SessionTimeType.ContractSetup:
                            SetContractTime();
                            break;
                    }

                    if (Changed != null)
                        Changed(this, null);
                }
            }
        }

        public event EventHandler Changed;

        /// <summary>
        /// Equal start and stop count as a full day even for Custom or ContractSetup sessions.
        /// </summary>
        public bool Is24hours
        {
            get { return Type == SessionTimeType.TwentyFourHour || StartTime == StopTime; }
        }

        [XmlSerializable]
        public StoredTimeSpan StartTime
        {
            get { return _StartTime; }
            set
            {
                if (_StartTime != value)
                {
                    _StartTime = value;
                    if (Changed != null)
                        Changed(this, null);
                }
            }
        }

        [XmlSerializable]
        public StoredTimeSpan StopTime
        {
            get { return _StopTime; }
            set
            {
                if (_StopTime != value)
                {
                    _StopTime = value;

                    if (Changed != null)
                        Changed(this, null);
                }
            }
        }

        internal BarList Filter(BarList list)
        {
            return Filter(list, 0);
        }

        /// <summary>
        /// When Is24hours, the input list itself is returned as it is. Otherwise a new BarList
        /// receives, in order, the bars from startingFrom onward that pass Check.
        /// </summary>
        internal BarList Filter(BarList list, int startingFrom)
        {
            if (Is24hours)
            {
                return list;
            }

            BarList barList = new BarList();
            for (int i = startingFrom; i < list.Count; i++)
            {
                Bar bar = list[i];
                if (Check(bar))
                {
                    barList.Add(bar);
                }
            }
            return barList;
        }

        internal ApplyTimeZone ApplyTimeZone
        {
            get { return _ApplyTimeZone; }
            set
            {
                // Delegates compare by target and method, so assigning an equal delegate triggers
                // nothing. A real change recalculates ContractSetup times under the new
                // conversion.
                if (_ApplyTimeZone != value)
                {
                    _ApplyTimeZone = value;

                    if (Type == SessionTimeType.ContractSetup)
                    {
                        SetContractTime();
                    }
                }
            }
        }

        /// <summary>
        /// Both times are converted first, and a 24-hour session matches them only on the same
        /// calendar date. Otherwise each time maps to the date its session began, so times before
        /// StartTime belong to the previous day's session. With StartTime 18:00, Monday 20:00 and
        /// Tuesday 10:00 both map to Monday and match, while Tuesday 19:00 maps to Tuesday.
        /// </summary>
        public bool IsSameSession(DateTime dtYesterday, DateTime dateTime)
        {
            dtYesterday = ApplyTimeZone(dtYesterday);
            dateTime = ApplyTimeZone(dateTime);
            if (Type == SessionTimeType.TwentyFourHour)
            {
                return dtYesterday.Date == dateTime.Date;     // FullTime session means we compare with midnight, so return true only if bars are from the same day
            }
            
            // A timestamp on DateTime.MinValue's date counts as no session; this check also keeps
            // AddDays(-1) from going before the earliest date.
            if (dtYesterday.Date == DateTime.MinValue || dateTime.Date == DateTime.MinValue)
            {
                return false;
            }

            if (StartTime <= dtYesterday.TimeOfDay)
            {
                dtYesterday = dtYesterday.Date;
            }
            else
            {
                dtYesterday = dtYesterday.Date.AddDays(-1);
            }

            if (StartTime <= dateTime.TimeOfDay)
            {
                dateTime = dateTime.Date;
            }
            else
            {
                dateTime = dateTime.Date.AddDays(-1);
            }

            return dtYesterday == dateTime;
        }

        public bool Inside(DateTime dtCheck)
        {
            return Inside(StartTime, StopTime, ApplyTimeZone(dtCheck));
        }

        /// <summary>
        /// True for windows that cross midnight, such as 22:00-06:00, and never for full-day
        /// sessions.
        /// </summary>
        public bool IsOvernight
        {
            get { return StopTime < (TimeSpan)StartTime && !Is24hours; }
        }

        static DateTime InternalApplyTimeZone(DateTime dt)
        {
            return dt;
        }

        /// <summary>
        /// Sessions of different types never match. Two 24-hour sessions match whatever their
        /// stored times, and other types compare start and stop.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is SessionTime session)
            {
                if (Type != session.Type)
                {
                    return false;
                }

                if (Type == SessionTimeType.TwentyFourHour)
                {
                    return true;
                }

                return StartTime == session.StartTime && StopTime == session.StopTime;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Matches Equals: 24-hour sessions hash by type alone, and others combine type and both
        /// times by multiplying by 397. unchecked lets the product wrap on overflow.
        /// </summary>
        public override int GetHashCode()
        {
            if (Type == SessionTimeType.TwentyFourHour)
            {
                return Type.GetHashCode();
            }

            unchecked
            {
                return (Type.GetHashCode() * 397 ^ ((TimeSpan)StartTime).GetHashCode()) * 397 ^ ((TimeSpan)StopTime).GetHashCode();
            }
        }
    }
}
