/*
 * Weekly pivot variant with solid one-pixel lines, whose interval test groups bars into calendar
 * weeks.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Pivot Points (Weekly)", "WkPPs", "Channels", AreaScale.Any, SourceScale = AreaScale.Stock)]
    public class PivotPointsWeekly : PivotPoints
    {
        protected override ChartStyle GetDefaultChartStyle(Color color)
        {
            return new ChartStyle(SeriesChartType.Line, color, 1, DashStyle.Solid);
        }

        protected override bool IsSameInterval(DateTime dt1, DateTime dt2)
        {
            if (base.IsSameInterval(dt1, dt2))
                return true;
            // Two different dates join only when the later one also has the higher DayOfWeek and
            // is under seven days on, so weeks run Sunday to Saturday. A Monday and the Friday
            // four days later join, but a Friday and the Monday three days later do not.
            if ((dt1.Date == dt2.Date) ||
                ((dt1 < dt2) && (dt1.DayOfWeek < dt2.DayOfWeek) && (dt2.Date - dt1.Date).Days < 7) ||
                ((dt1 > dt2) && (dt1.DayOfWeek > dt2.DayOfWeek) && (dt1.Date - dt2.Date).Days < 7)
               )
                return true;
            return false;
        }
    }
}
