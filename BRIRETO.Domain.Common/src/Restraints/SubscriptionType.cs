/*
 * Kinds of data a subscription can target, from prices and ticks to many bar variants; Price is
 * the default value.
 */
namespace BRIRETO.Domain.Common.Restraints
{
    public enum SubscriptionType
    {
        Price,
        DOM,
        Tick,
        Bar,
        Histogram,
        TickBar, 
        VolumeBar, 
        RangeBar, 
        SecondBar, 
        DayBar, 
        WeeklyBar, 
        MonthlyBar,
        MomentumBar,
        DealQuote,
        NLineBreakBar
    }
}
