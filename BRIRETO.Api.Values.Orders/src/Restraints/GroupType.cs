using System;

namespace BRIRETO.Api.Values.Restraints
{
    [Flags]
    public enum GroupType
    {
        None = 0,
        All = 15,
        Ticks = 1,
        Bars = 14,
        TickBased = 2,
        IntraDay = 4,
        DayBased = 8,
        Aggregated = 16
    }
}
