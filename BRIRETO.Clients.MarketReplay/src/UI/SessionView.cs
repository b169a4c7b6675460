/*
 * Defines the session list columns: name, time range, size, and the history, DOM, histogram and
 * price text. The range and size columns use custom formatters, and the rows are ordered by
 * timestamp.
 */
using System;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.ExtList.Views;

namespace BRIRETO.Clients.MarketReplay.UI
{
  internal class SessionView : ExtView<SessionDescription>
  {
    public SessionView() : base(new ThisColumn<SessionDescription>(new SessionComparer()), new IColumn<SessionDescription>[]
        {
          new Column<string>("Name", sd => sd.Name),
          new Column<TimeSpan>("Range", new DelegateFormatter<TimeSpan>(FormatRange), sd => sd.Range),
          new Column<int>("Size", new DelegateFormatter<int>(FormatByte), sd => sd.Volume),
          new Column<string>("History", sd => sd.History),
          new Column<string>("DOMs", sd => sd.DOMs),
          new Column<string>("Histograms", sd => sd.Histograms),
          new Column<string>("Prices", sd => sd.Prices)
         })
    {
    }

    /// <summary>
    /// Below 1024 the value is shown as is; otherwise it is integer-divided into K or M, so 512
    /// gives 512, 3000 gives 2K and 5,000,000 gives 4M.
    /// </summary>
    static string FormatByte(int item)
    {
      if (item < 1024)
        return item.ToString();
      
      item /= 1024;

      if (item < 1024)
        return item.ToString() + "K";
      
      item /= 1024;

      return item.ToString() + "M";
    }

    /// <summary>
    /// Uses the same timespan formatting that SessionDescription provides.
    /// </summary>
    static string FormatRange(TimeSpan item)
    {
      return SessionDescription.TimespanFormat(item);
    }
  }
}
