/*
 * Monthly pivot variant: bars share an interval when the session test joins them or they share
 * calendar year and month, and levels are drawn as solid two-pixel lines.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;

namespace BRIRETO.Clients.Charts.TimeSeries.Indicators
{
    [TimeSeries("Pivot Points (Monthly)", "MntPPs", "Channels", AreaScale.Any, SourceScale = AreaScale.Stock)]
    public class PivotPointsMonthly : PivotPoints
    {
        protected override ChartStyle GetDefaultChartStyle(Color color)
        {
            return new ChartStyle(SeriesChartType.Line, color, 2, DashStyle.Solid);
        }

        protected override bool IsSameInterval(DateTime dt1, DateTime dt2)
        {
            if (base.IsSameInterval(dt1, dt2))
                return true;
            // Example: the 3rd and the 28th of one month join, while the last day of a month and
            // the 1st of the next do not, unless the session test joins them.
            if (dt1.Date.Year == dt2.Date.Year && dt1.Date.Month == dt2.Date.Month)
                return true;
            return false;
        }
    }
}
