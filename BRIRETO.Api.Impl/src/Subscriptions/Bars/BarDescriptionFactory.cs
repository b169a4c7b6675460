/*
 * Builds BarDescription values for each kind of bar, mapping every method to one SubscriptionType
 * with the given interval, volume or line count as the second argument. Only volume, range and
 * momentum bars let the caller choose whether to ignore session boundaries; every other kind
 * passes false. The nested description slot is null except for N-line-break bars.
 */
namespace BRIRETO.Api.Impl.Subscriptions.Bars {
using Api.Subscriptions.Bars;
using Api.Values.Subscriptions;

internal class BarDescriptionFactory : IBarDescriptionFactory {
  public BarDescription CreateVolume(int  volume,
                                      bool isIgnoreSessionBoundaries) =>
      new BarDescription(SubscriptionType.VolumeBar,
                         volume,
                         isIgnoreSessionBoundaries,
                         null);

  public BarDescription CreateTicks(int  interval) => new BarDescription(SubscriptionType.TickBar, interval, false, null);

  public BarDescription CreateSeconds(int  interval) => new BarDescription(SubscriptionType.SecondBar, interval, false, null);

  /// <summary>
  /// Minute bars map to the plain Bar type, not a dedicated minute type.
  /// </summary>
  public BarDescription CreateMinutes(int  interval) => new BarDescription(SubscriptionType.Bar, interval, false, null);

  public BarDescription CreateDays(int  interval) => new BarDescription(SubscriptionType.DayBar, interval, false, null);

  public BarDescription CreateWeeks(int  interval) => new BarDescription(SubscriptionType.WeeklyBar, interval, false, null);

  public BarDescription CreateMonths(int  interval) => new BarDescription(SubscriptionType.MonthlyBar, interval, false, null);

  public BarDescription CreateRange(int  interval,
                                    bool isIgnoreSessionBoundaries) =>
      new BarDescription(SubscriptionType.RangeBar,
                         interval,
                         isIgnoreSessionBoundaries,
                         null);

  public BarDescription CreateMomentum(int  interval,
                                       bool isIgnoreSessionBoundaries) =>
      new BarDescription(SubscriptionType.MomentumBar,
                         interval,
                         isIgnoreSessionBoundaries,
                         null);

  /// <summary>
  /// linesToBreak fills the interval slot, and subDescription is passed through as the nested
  /// description, the only method here that supplies one.
  /// </summary>
  public BarDescription CreateNLineBreak(int            linesToBreak,
                                         BarDescription subDescription) =>
      new BarDescription(SubscriptionType.NLineBreakBar, linesToBreak, false, subDescription);
}
}
