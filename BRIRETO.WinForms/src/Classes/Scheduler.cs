/*
 * Runs schedule items from a WinForms timer that ticks once a second. On each tick, every enabled
 * item is tested against its interval rule for the current day. It is also tested against the
 * window between the previous tick and now, and DoItem is raised for each item whose time falls
 * inside that window. ScheduleItem holds the interval, the time and the weekday and month-day
 * flags, builds its display text, and deep-copies its arrays when cloned.
 */
using BRIRETO.WinForms.Storage;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Classes
{
  public class Scheduler<T> where T : ScheduleItem
  {
    public delegate void DoItemEvent(T item);
    public event DoItemEvent DoItem;

    const int TimerInterval = 1000;
    private List<T> _items;
    public List<T> Items
    {
      get { return _items; }
      set { _items = value; }
    }
    private readonly Timer _timer;
    /// <summary>
    /// Starting the first window at construction means times already passed before then are not
    /// run.
    /// </summary>
    private DateTime _lastTick = DateTime.Now;

    public Scheduler()
    {
      _timer = new Timer
      {
        Interval = TimerInterval
      };
      _timer.Tick += _Timer_Tick;
      // As a Forms timer, Tick is raised on the UI thread, so DoItem handlers run there too.
      _timer.Enabled = true;
    }
    private void _Timer_Tick(object sender, EventArgs e)
    {
      if(_items == null)
        return;
      DateTime now = DateTime.Now;
      foreach(T item in _items)
      {
        if(item.Enabled)
        {
          bool runItem = true;
          // Interval types not handled below keep runItem true and depend only on the time check.
          switch(item.Interval)
          {
            case IntervalType.DailyWorkdays:
              runItem = (now.DayOfWeek != DayOfWeek.Saturday && now.DayOfWeek != DayOfWeek.Sunday);
              break;
            case IntervalType.Weekly:
              // WeekDays is indexed by DayOfWeek, so index 0 is Sunday.
              runItem = item.WeekDays[(int)now.DayOfWeek];
              break;
            case IntervalType.Monthly:
              // The last slot also means "last day of month": in a 28-day February, day 28 fires
              // when MonthDays[30] is set even though MonthDays[27] is not.
              runItem = item.MonthDays[(now.Day - 1)] ||
                  (now.Day == DateTime.DaysInMonth(now.Year, now.Month) && item.MonthDays[(item.MonthDays.Length - 1)]);
              break;
          }
          // The window (_lastTick, now] is open at its start, so a time equal to the previous tick
          // is not run twice and each due time fires once.
          runItem &= item.TimeStamp > _lastTick && item.TimeStamp <= now;
          if(runItem)
            DoItem?.Invoke(item);
        }
      }
      _lastTick = now;
    }
  }


  [XmlSerializable]
  public class ScheduleItem : ICloneable
  {
    public IntervalType Interval;
    public string ScheduleText
    {
      get { return GetScheduleText(); }
    }
    public DateTime TimeStamp
    {
      get
      {
        // Recurring items take only the time of day from Time and place it on today's date;
        // one-time items use Time as a full date and time.
        if (Interval != IntervalType.OneTime)
        {
          var today = DateTime.Today;
          var timeStamp = today.AddHours(Time.Hour);
          timeStamp = timeStamp.AddMinutes(Time.Minute);
          return timeStamp.AddSeconds(Time.Second);
        }
        return Time;
      }
    }
    public bool Enabled = true;
    public DateTime Time = DateTime.Today;
    public bool[] WeekDays = new bool[7];
    public bool[] MonthDays = new bool[31];
    public ScheduleItem()
    {
    }

    string GetScheduleText()
    {
      string Result = Interval.ToString();
      string days_s = "";
      switch (Interval)
      {
        case IntervalType.Weekly:
          for (int i = 0; i < WeekDays.Length; i++)
            if (WeekDays[i])
              days_s += ((days_s != "") ? "," : "") +
                  System.Windows.Forms.Application.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)i);
          break;
        case IntervalType.Monthly:
          for (int i = 0; i < MonthDays.Length; i++)
            if (MonthDays[i])
              days_s += ((days_s != "") ? "," : "") + ((i == (MonthDays.Length - 1)) ? Resources.Localize("last day") : (i + 1).ToString());
          break;
        default:
          break;
      }
      // For example, Weekly with Monday and Friday set reads like "Weekly (Mon,Fri) at 08:00:00"
      // in an English culture.
      if (days_s != "") Result+=" ("+days_s+")";
      string Delimiter=Resources.Localize(" at ");
      if (Interval == IntervalType.OneTime)
        Result+=Delimiter+Time.ToShortDateString()+" "+Time.ToLongTimeString();
      else
        Result+=Delimiter+Time.ToLongTimeString();

      return Result;
    }
    public override string ToString()
    {
      if (!Enabled)
        return Resources.Localize("Disabled");
      else
        return GetScheduleText();
    }
    public object Clone()
    {
      // MemberwiseClone would share the day arrays, so they are copied to keep the clone's flags
      // independent.
      var clone = (ScheduleItem)MemberwiseClone();
      clone.WeekDays = (bool[])WeekDays?.Clone();
      clone.MonthDays = (bool[])MonthDays?.Clone();
      return clone;
    }
  }
}
