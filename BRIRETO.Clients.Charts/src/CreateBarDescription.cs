/*
 * Turns a chart Timeframe into an API bar description by calling the matching method of the bar
 * description factory, which is read from the global client on every access. Range, momentum and
 * volume bars pass the timeframe's session-boundary flag; tick timeframes become volume bars when
 * volume based and tick-count bars otherwise. Any unit not listed throws NotImplementedException.
 */
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Api;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts
{
    public class CreateBarDescription
    {
        IBarDescriptionFactory BarDescriptionFactory => Global.Client.Subscriptions.Bars.Description;

        public BarDescription Create(Timeframe timeframe)
        {
            switch (timeframe.Unit)
            {
                case BarUnit.Range:
                    return BarDescriptionFactory.CreateRange(timeframe.Size, timeframe.IgnoreSessionBoundaries);
                case BarUnit.Momentum:
                    return BarDescriptionFactory.CreateMomentum(timeframe.Size, timeframe.IgnoreSessionBoundaries);
                case BarUnit.NLineBreakBar:
                    // N-line-break bars recurse on their sub-timeframe to describe the bars they
                    // are built from.
                    return BarDescriptionFactory.CreateNLineBreak(timeframe.Size, Create(timeframe.SubTimeframe.Value));
                case BarUnit.Ticks:
                    if (!timeframe.IsVolumeBased)
                        return BarDescriptionFactory.CreateTicks(timeframe.Size);
                    return BarDescriptionFactory.CreateVolume(timeframe.Size, timeframe.IgnoreSessionBoundaries);
                case BarUnit.Hours:
                    // Hour timeframes are requested as minute bars, using the timeframe's total
                    // minutes.
                    return BarDescriptionFactory.CreateMinutes((int) timeframe.Minutes);
                case BarUnit.Minutes:
                    return BarDescriptionFactory.CreateMinutes(timeframe.Size);
                case BarUnit.Days:
                    return BarDescriptionFactory.CreateDays(timeframe.Size);
                case BarUnit.SecondBar:
                    return BarDescriptionFactory.CreateSeconds(timeframe.Size);
                case BarUnit.WeeklyBar:
                    return BarDescriptionFactory.CreateWeeks(timeframe.Size);
                case BarUnit.MonthlyBar:
                    return BarDescriptionFactory.CreateMonths(timeframe.Size);
                default:
                    throw new System.NotImplementedException();
            }
        }
    }
}
