/*
 * Enumerations and delegates of chart profiles: the scale an area shows (and an indicator's source
 * and result scale: Any fits every area, None marks a colorer that draws into its source, StockAll a
 * price series over all subseries), how the crosshair follows the mouse, where a session's hours
 * come from, how indicators are recalculated, and the time-zone conversion a session uses.
 */
using System;

namespace BRIRETO.Clients.Charts.Profiles
{
    public enum AreaScale
    {
        None,
        Any,
        Stock,
        StockAll,
        Price,
        Free,
        Percent,
        Volume
    }

    public enum CrosshairOnMouse
    {
        None,
        Mouse,
        Sticky,
        StickyClick,
        Free,
        Hidden
    }

    public enum SessionTimeType
    {
        TwentyFourHour,
        ContractSetup,
        Custom
    }

    public enum ChartExecutionMode
    {
        Auto,
        SingleThreading,
        MultiThreading
    }

    public delegate DateTime ApplyTimeZone(DateTime dateTime);
}
