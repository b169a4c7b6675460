namespace BRIRETO.Api.Impl.Subscriptions.Bars {
using Api.Subscriptions.Bars;
using Api.Values.Subscriptions;

internal class BarDescriptionFactory : IBarDescriptionFactory {
  public BarDescription CreateVolume(int  volume,
                                      bool isIgnoreSessionBoundaries) =>
      new BarDescription(SubscriptionType.BarVolume,
                         volume,
                         isIgnoreSessionBoundaries,
                         null);

  public BarDescription CreateTicks(int  interval) => new BarDescription(SubscriptionType.BarTick, interval, false, null);

  public BarDescription CreateSeconds(int  interval) => new BarDescription(SubscriptionType.BarSecond, interval, false, null);

  public BarDescription CreateMinutes(int  interval) => new BarDescription(SubscriptionType.BarMinute, interval, false, null);

  public BarDescription CreateDays(int  interval) => new BarDescription(SubscriptionType.BarDay, interval, false, null);

  public BarDescription CreateWeeks(int  interval) => new BarDescription(SubscriptionType.BarWeek, interval, false, null);

  public BarDescription CreateMonths(int  interval) => new BarDescription(SubscriptionType.BarMonth, interval, false, null);

  public BarDescription CreateRange(int  interval,
                                    bool isIgnoreSessionBoundaries) =>
      new BarDescription(SubscriptionType.BarRange,
                         interval,
                         isIgnoreSessionBoundaries,
                         null);

  public BarDescription CreateMomentum(int  interval,
                                       bool isIgnoreSessionBoundaries) =>
      new BarDescription(SubscriptionType.BarMomentum,
                         interval,
                         isIgnoreSessionBoundaries,
                         null);

  public BarDescription CreateNLineBreak(int            linesToBreak,
                                         BarDescription subDescription) =>
      new BarDescription(SubscriptionType.BarNLineBreak, linesToBreak, false, subDescription);
}
}
